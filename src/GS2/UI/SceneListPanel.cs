using System.Linq;

namespace GS2.UI
{
    /// <summary>
    /// Lists the units on the field by their config's name; pressing one opens its config.
    /// </summary>
    public class SceneListPanel : CDListPanel
    {
        public override void Refresh()
        {
            Show(FieldManager.Instance.units.Select(u => u.baseConfigData));
        }
    }
}

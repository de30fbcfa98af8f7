using UnityEngine;

namespace GS2.UI
{
    /// <summary>
    /// The editor's inspector: shows the opened config in its root CDInfoPanel; each edit retitles
    /// the editor panel.
    /// </summary>
    public class CDInfoPanelList : MonoBehaviour
    {
        public ShooterEditPanel rootPanel;
        public CDInfoPanel cdInfoPanel;

        public void SetCD(BaseConfigData cd)
        {
            cdInfoPanel.SetCD(cd, true, rootPanel.OnCDValueChanged);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GS2.UI
{
    /// <summary>
    /// Lists every config by name, one button cloned from demo each (under the demo's parent), as
    /// it is shown; pressing one hands that config on through GameCDSelectCD to the open editor panel.
    /// </summary>
    public class CDListPanel : MonoBehaviour
    {
        public Button demo;
        private List<Button> items = new List<Button>();

        void OnEnable()
        {
            Refresh();
        }

        public virtual void Refresh()
        {
            Show(ConfigDataManager.Instance.cds.Values);
        }

        /// <summary>
        /// Destroys the old buttons first, so each refresh lists the configs afresh.
        /// </summary>
        protected void Show(IEnumerable<BaseConfigData> cds)
        {
            demo.gameObject.SetActive(false);
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Destroy(items[i].gameObject);
            }
            items.Clear();
            foreach (BaseConfigData cd in cds)
            {
                Button item = Instantiate(demo, demo.transform.parent, false);
                item.GetComponentInChildren<Text>(true).text = cd.uName;
                item.onClick.AddListener(() => GS2EditorEventCenter.GameCDSelectCD?.Invoke(cd));
                item.gameObject.SetActive(true);
                items.Add(item);
            }
        }
    }
}

using System;
using System.Reflection;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using UnityEngine;
using UnityEngine.UI;

namespace GS2.UI
{
    /// <summary>
    /// Shows one config: a title and, under content, an editor row for each of its public fields.
    /// A field (or field type) marked CDPanel gets the editor of its panel type; the others get the
    /// runtime editor's editor for their type. A row that is itself a CDInfoPanel shows the field's
    /// config.
    /// </summary>
    public class CDInfoPanel : MonoBehaviour
    {
        public const string EditorPath = "GS2EditorWin/";

        public Text titleText;
        public Button deleteBtn;
        public Transform content;

        /// <summary>
        /// The config shown; a list editor finds the element to delete by it.
        /// </summary>
        [HideInInspector]
        public object m_converter;
        public Action<CDInfoPanel> DeleteBtnAction;

        void Awake()
        {
            deleteBtn.onClick.AddListener(OnDeleteBtn);
        }

        void OnDeleteBtn()
        {
            if (DeleteBtnAction != null)
            {
                DeleteBtnAction(this);
            }
        }

        /// <summary>
        /// The editor prefab of the attribute's panel type, from Resources under GS2EditorWin.
        /// </summary>
        public static GameObject LoadVHEditorByAttribute(CDPanelAttribute attr)
        {
            return Resources.Load<GameObject>(EditorPath + attr.panelType.Name);
        }

        /// <summary>
        /// Rebuilds the rows for cd; each edit calls valueChanged. The root panel (the config being
        /// edited) is titled with the config's name, an element panel with its config type. The
        /// delete button is hidden until ShowDelteButton shows it.
        /// </summary>
        public void SetCD(BaseConfigData cd, bool isRoot, Action valueChanged)
        {
            m_converter = cd;
            ShowDelteButton(false);
            foreach (Transform child in content)
            {
                Destroy(child.gameObject);
            }
            if (cd == null)
            {
                titleText.text = "";
                return;
            }
            titleText.text = isRoot ? cd.uName : cd.GetType().Name;
            IEditorsMap editorsMap = IOC.Resolve<IEditorsMap>();
            foreach (FieldInfo field in cd.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                CDPanelAttribute attr = field.GetCustomAttribute<CDPanelAttribute>() ?? field.FieldType.GetCustomAttribute<CDPanelAttribute>();
                GameObject prefab = attr != null ? LoadVHEditorByAttribute(attr) : editorsMap.GetPropertyEditor(field.FieldType);
                if (prefab == null)
                {
                    continue;
                }
                GameObject row = Instantiate(prefab, content, false);
                PropertyEditor editor = row.GetComponent<PropertyEditor>();
                if (editor != null)
                {
                    editor.Init(cd, cd, field, null, field.Name, null, valueChanged);
                }
                CDInfoPanel panel = row.GetComponent<CDInfoPanel>();
                if (panel != null)
                {
                    panel.SetCD(field.GetValue(cd) as BaseConfigData, false, valueChanged);
                }
            }
        }

        public void ShowDelteButton(bool show)
        {
            deleteBtn.gameObject.SetActive(show);
        }
    }
}

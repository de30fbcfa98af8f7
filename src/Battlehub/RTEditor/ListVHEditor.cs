/*
 * Inspects a list-typed field or property whose elements get their own editor prefabs.
 * InitOverride finds the element type and picks one prefab for it: a prefab named by a
 * CDPanelAttribute on the element type wins, and the editors map is the fallback. Expanding the
 * foldout creates one prefab instance per element under Panel, and collapsing destroys them.
 * BuildEditor repeats that destroy-and-create cycle each time the cached m_currentValue is
 * replaced. The dropdown lists the element type and the concrete types in the executing assembly
 * assignable to it; picking one appends a new instance, and a CDInfoPanel's delete button removes
 * its record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Battlehub.RTCommon;
using GS2.UI;
using UnityEngine;
using UnityEngine.UI;




namespace Battlehub.RTEditor
{

    /// <summary>
    /// List inspector for configuration records where new elements are created by choosing the
    /// list's element type or a concrete type derived from it from a dropdown.
    /// </summary>
    public class ListVHEditor : Battlehub.RTEditor.IListEditor
    {

        /// <summary>
        /// Prefab instantiated once per element. It stays null when the editors map reports the
        /// element type's editor as disabled, and then the editor destroys itself.
        /// </summary>
        private GameObject m_editorPrefab;
        /// <summary>
        /// Element type of the edited list, taken from the array element type or else the first
        /// generic argument. It is also the base type for the dropdown's list of types.
        /// </summary>
        private Type m_elementType;
        private IEditorsMap m_editorsMap;
        private System.Collections.IEnumerator m_coExpand;

        /// <summary>
        /// Optional. When unassigned, no selection listener is registered and InitDropDown returns
        /// without touching any options.
        /// </summary>
        [SerializeField]
        private Dropdown m_input;

        /// <summary>
        /// Lazy cache behind AllCDTypes. Its order is the order of the dropdown options, which lets
        /// a selected index map straight back to a type.
        /// </summary>
        private Type[] _allCDTypes;
        /// <summary>
        /// Registers the foldout, size-field and dropdown listeners that OnDestroyOverride removes
        /// again. The size label is shifted right by Indent so it lines up with the element rows.
        /// </summary>
        protected override void AwakeOverride()
        {
            base.AwakeOverride();

            m_editorsMap = IOC.Resolve<IEditorsMap>();

            Expander.onValueChanged.AddListener(OnExpanded);
            SizeInput.onValueChanged.AddListener(OnSizeValueChanged);
            SizeInput.onEndEdit.AddListener(OnSizeEndEdit);

            RectTransform rt = SizeLabel.GetComponent<RectTransform>();
            if(rt != null)
            {
                rt.offsetMin = new Vector2(Indent, rt.offsetMin.y);
            }

            if (m_input != null)
            {
                m_input.onValueChanged.AddListener(OnValueChanged);
            }
        }

        protected override void StartOverride()
        {
            base.StartOverride();

        }

        /// <summary>
        /// Each listener is removed only if its component still reads as non-null, because
        /// serialized references can already compare equal to null while the scene is being torn
        /// down.
        /// </summary>
        protected override void OnDestroyOverride()
        {
            
            base.OnDestroyOverride();

            if(Expander != null)
            {
                Expander.onValueChanged.RemoveListener(OnExpanded);
            }

            if(SizeInput != null)
            {
                SizeInput.onValueChanged.RemoveListener(OnSizeValueChanged);
                SizeInput.onEndEdit.RemoveListener(OnSizeEndEdit);
            }

            if(m_coExpand != null)
            {
                StopCoroutine(m_coExpand);
                m_coExpand = null;
            }

            if(m_input != null)
            {
                m_input.onValueChanged.RemoveListener(OnValueChanged);
            }
        }

        /// <summary>
        /// The expander starts at the given indent, and the size label starts a further Indent to
        /// the right. For example, indent 20 with Indent 10 puts the label's left edge at 30.
        /// </summary>
        protected override void SetIndent(float indent)
        {
            RectTransform rt = SizeLabel.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.offsetMin = new Vector2(indent + Indent, rt.offsetMin.y);
            }

            rt = Expander.GetComponent<RectTransform>();
            if(rt != null)
            {
                rt.offsetMin = new Vector2(indent, rt.offsetMin.y);
            }
        }

        /// <summary>
        /// An array member yields its element type and a generic member yields its first argument,
        /// so int[] and List&lt;int&gt; both give int. Any other member leaves m_elementType null,
        /// and the editor logs a warning and destroys itself.
        /// </summary>
        protected override void InitOverride(object target, object accessor, MemberInfo memberInfo, Action<object, object> eraseTargetCallback, string label = null)
        {
            base.InitOverride(target, accessor, memberInfo, eraseTargetCallback, label);
            if (memberInfo is PropertyInfo)
            {
                m_elementType = ((PropertyInfo)memberInfo).PropertyType.GetElementType();
                if (m_elementType == null && ((PropertyInfo)memberInfo).PropertyType.IsGenericType)
                {
                    m_elementType = ((PropertyInfo)memberInfo).PropertyType.GetGenericArguments()[0];
                }
            }
            else if (memberInfo is FieldInfo)
            {
                m_elementType = ((FieldInfo)memberInfo).FieldType.GetElementType();
                if (m_elementType == null && ((FieldInfo)memberInfo).FieldType.IsGenericType)
                {
                    m_elementType = ((FieldInfo)memberInfo).FieldType.GetGenericArguments()[0];
                }
            }

            if (m_elementType != null)
            {
                GameObject editor = null;
                Type actualElementType = m_elementType;
                // A CDPanelAttribute on the element type names its own panel prefab, and that
                // prefab takes precedence over the editors map entry.
                if (actualElementType.IsDefined(typeof(CDPanelAttribute)))
                {
                    editor = CDInfoPanel.LoadVHEditorByAttribute((CDPanelAttribute)actualElementType.GetCustomAttribute(typeof(CDPanelAttribute)));
                }

                if (editor == null)
                {
                    editor = m_editorsMap.GetPropertyEditor(m_elementType);
                }

                // The chosen prefab is kept only when the map enables editing for this element
                // type, wherever the prefab came from. Otherwise m_editorPrefab stays null and the
                // warning below fires.
                if (m_editorsMap.IsPropertyEditorEnabled(m_elementType))
                {
                    m_editorPrefab = editor;
                }

                if (m_editorPrefab == null)
                {
                    Debug.LogWarning("Editor for " + memberInfo.Name + " not found");
                    Destroy(gameObject);
                }
            }
            else
            {
                if (m_elementType == null)
                {
                    Debug.LogWarning("Editor for " + memberInfo.Name + " not found");
                    Destroy(gameObject);
                }
            }

            // With StartExpanded, a list with up to 7 elements opens at once, while 8 or more stay
            // collapsed. A null list leaves the foldout as it is.
            if(StartExpanded)
            {
                IList value = GetValue();
                if(value != null)
                {
                    Expander.isOn = value.Count < 8;
                }
            }

            // Runs after m_elementType is set, because AllCDTypes derives the types from it and
            // caches the result on its first read.
            InitDropDown();

        }

        /// <summary>
        /// Shows or hides the size row and the panel together. It re-reads the list into
        /// m_currentValue so that ReloadOverride compares against what is shown, then builds or
        /// destroys the element rows to match.
        /// </summary>
        private void OnExpanded(bool isExpanded)
        {
            SizeEditor.SetActive(isExpanded);
            Panel.gameObject.SetActive(isExpanded);
            m_currentValue = GetValue();

            if(isExpanded)
            {
                CreateElementEditors(m_currentValue);

            }
            else
            {
              
                foreach(Transform child in Panel)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Clears every row and rebuilds them all from m_currentValue; callers update
        /// m_currentValue first.
        /// </summary>
        private void BuildEditor()
        {
            foreach (Transform child in Panel)
            {
                Destroy(child.gameObject);
            }
            CreateElementEditors(m_currentValue);
        }

        /// <summary>
        /// A null list produces no rows. A prefab may carry a PropertyEditor, a CDInfoPanel or
        /// both, and each component present is set up for the same element.
        /// </summary>
        private void CreateElementEditors(IList value)
        {
            if (value == null)
            {
                return;
            }

            for (int i = 0; i < value.Count; i++)
            {
                GameObject panelObj = Instantiate<GameObject>(m_editorPrefab);

                PropertyEditor comp = panelObj.GetComponent<PropertyEditor>();

                panelObj.transform.SetParent(Panel, false);


                //如果  PropertyEditor 不为 null , 则为 非 引用对象， 使用 PropertyEditor 完成 赋值
                if (comp != null)
                {
                    // The accessor reads and writes slot i of this list through its Value
                    // property, so the child editor edits that slot in place.
                    IListElementAccessor accessor = new IListElementAccessor(this, i, "Element " + i);
                    // The child's edit start and end are forwarded to this editor's BeginEdit and
                    // EndEdit, so an element edit counts as an edit of the whole list member.
                    comp.Init(accessor, accessor, accessor.GetType().GetProperty("Value"), null, accessor.Name, OnValueChanging, OnValueChanged);

                }

              
                var panel = panelObj.GetComponent<CDInfoPanel>();
                if (panel != null)
                {

                    // An element that is not a BaseConfigData reaches SetCD as null.
                    BaseConfigData targetCD = value[i] as BaseConfigData;
                    
                    panel.SetCD(targetCD, false, ValueChanged);
                    panel.ShowDelteButton(true);
                    // DeleteEle receives the panel itself and finds its element by reference
                    // through the panel's m_converter.
                    panel.DeleteBtnAction += DeleteEle;
                }

           

            }
        }

        /// <summary>
        /// Given to each CDInfoPanel so that a change inside a record fires this editor's
        /// value-changed callback.
        /// </summary>
        private void ValueChanged()
        {
            m_valueChangedCallback(); // 重绘面板          
        }               

        private void OnValueChanging()
        {
            BeginEdit();
        }

      

        private void OnValueChanged()
        {
            EndEdit();
        }

        private void OnSizeValueChanged(string value)
        {
            BeginEdit();
        }
        /// <summary>
        /// Text that is not a number, or a negative count, restores the shown count from the
        /// current list. A valid count destroys the rows, takes the list from Resize, fills slots
        /// from the old count (0 for a null list) up to newList.Count, stores the list, commits,
        /// and rebuilds the rows if expanded.
        /// </summary>
        private void OnSizeEndEdit(string value)
        {
            IList list = GetValue();

            int length;
            if (int.TryParse(value, out length) && length >= 0)
            {

                foreach (Transform child in Panel)
                {
                    Destroy(child.gameObject);
                }
                IList newList = Resize(list,length);

                if(length > 0)
                {
                    // Unity objects and types without a parameterless constructor cannot be made
                    // by Activator.CreateInstance here, so their slots keep whatever Resize left
                    // in them.
                    if (!m_elementType.IsSubclassOf(typeof(UnityEngine.Object)))
                    {
                        if (m_elementType.GetConstructor(Type.EmptyTypes) != null)
                        {                   
                            for (int i = list != null ? list.Count : 0; i < newList.Count; i++)
                            {
                                newList[i] = Activator.CreateInstance(m_elementType);
                            }
                        }
                    }
                }

                SetValue(newList);
                EndEdit();

                if (Expander.isOn)
                {
                    CreateElementEditors(newList);
                }
            }
            else
            {
                SizeInput.text = list.Count.ToString();
            }
        }

        /// <summary>
        /// A null member is replaced by a new empty instance of the member's declared type, stored
        /// through SetValue, and the count is not written in that pass. Otherwise the size field
        /// shows the element count.
        /// </summary>
        protected override void SetInputField(IList value)
        {
            if(value == null)
            {
                IList createdValue = (IList)System.Activator.CreateInstance(MemberInfoType);
                SetValue(createdValue);
                return;
            }
            SizeInput.text = value.Count.ToString();
            
        }
     
        /// <summary>
        /// Only runs while expanded, because a collapsed editor has no rows to refresh. A change of
        /// nullness or of count rebuilds the size field and the rows. With equal counts, elements
        /// are compared pairwise with Equals, so [a,b] against [a,c] rebuilds at index 1, while a
        /// change inside the same object is not noticed.
        /// </summary>
        protected override void ReloadOverride()
        {
            if(!Expander.isOn)
            {
                return;
            }
            IList currentValue = GetValue();

            if (m_currentValue == null && currentValue == null)
            {
                return;
            }

            if (m_currentValue == null || currentValue == null || m_currentValue.Count != currentValue.Count)
            {
                m_currentValue = currentValue;
                SetInputField(currentValue);
                BuildEditor();
                return;
            }

            for (int i = 0; i < m_currentValue.Count; ++i)
            {
                object a = m_currentValue[i];
                object b = currentValue[i];

                if(a == null && b == null)
                {
                    continue;
                }

                if(a == null || b == null)
                {
                    m_currentValue = currentValue;
                    BuildEditor();

                }

                else if(!a.Equals(b))
                {
                    m_currentValue = currentValue;
                    BuildEditor();

                }
                    
            }
        }



        private System.Collections.IEnumerator CoExpand()
        {
            yield return new WaitForSeconds(0.5f);
            Expander.isOn = true;
            m_coExpand = null;
        }

        /// <summary>
        /// Searches from the end and stops at the first hit, so only the last element that is the
        /// same object as the panel's m_converter is removed. The list returned by GetValue is
        /// changed in place, then EndEdit commits and every row is rebuilt.
        /// </summary>
        public void DeleteEle(CDInfoPanel cdp)
        {
            IList list = m_currentValue = GetValue();

            //有内存的 列表

            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == cdp.m_converter)
                {
                    list.RemoveAt(i);
                    break;
                }
            }
            EndEdit();
            BuildEditor();
        }

        /// <summary>
        /// Appends to the list from GetValue in place, without SetValue, then commits and rebuilds
        /// every row.
        /// </summary>
        public void AddEle(BaseConfigData cd)
        {
          
            m_currentValue = GetValue();
          
            m_currentValue.Add(cd);
            EndEdit();
            BuildEditor();
        }

        /// <summary>
        /// The dropdown index picks the type at the same position in AllCDTypes. The instance is
        /// created by full name from the executing assembly and cast to BaseConfigData, so a type
        /// that is not one arrives as null.
        /// </summary>
        private void OnValueChanged(int index)
        {
     
            BaseConfigData tmpEle = System.Reflection.Assembly.GetExecutingAssembly().CreateInstance(AllCDTypes[index].FullName) as BaseConfigData;
            AddEle(tmpEle);
            EndEdit();
        }

        /// <summary>
        /// Option labels are the short type names, in the same order as AllCDTypes.
        /// </summary>
        protected void InitDropDown()
        {

            if (m_input == null)
            {
                return;
            }

            //创建所有可以添加的类型   

            List<Dropdown.OptionData> opts = new List<Dropdown.OptionData>();

            for (int i = 0; i < AllCDTypes.Length; i++)
            {
                opts.Add(new Dropdown.OptionData(AllCDTypes[i].Name));
            }

            m_input.options = opts;
        }
        public Type[] AllCDTypes
        {
            get
            {
                if (_allCDTypes == null)
                {
                    _allCDTypes = GetAllCDType();
                }
                return _allCDTypes;

            }
        }

        /// <summary>
        /// Only the executing assembly is searched, so a derived type defined in another assembly
        /// never appears in the dropdown.
        /// </summary>
        public Type[] GetAllCDType() => GetDerivedTypes(m_elementType, Assembly.GetExecutingAssembly());

        public static Type[] GetDerivedTypes(Type baseType, Assembly assembly)
        {
            // Includes the base type itself when it is concrete; sorting by name keeps the
            // dropdown order stable.
            return assembly.GetTypes().Where(x => baseType.IsAssignableFrom(x)
                         && !x.IsAbstract).OrderBy(x => x.Name).ToArray();
        }

       
        /// <summary>
        /// Returns the list it was given, as the same instance with the same elements and count.
        /// </summary>
        protected override IList Resize(IList list, int size)
        {

            return list;
        }

    }
}

/*
 * Two inspector editors that take their choices from a method on the inspected target, named by
 * the resPath field of a CDPanelAttribute on the member. ObjSelectEditor edits a single value: its
 * button calls that method, shows the result in SelectRTOptionWindow, stores the chosen option's
 * value and displays its text. ListNEditor edits a list as a foldout of per-element editor
 * prefabs, picked as in ListVHEditor. Its add button either appends a freshly constructed element
 * when resPath is empty, or appends the value picked in the option window. Both editors look the
 * method up by reflection at click time, so Target and MemberInfo must already be set by
 * InitOverride. Every list change is committed with EndEdit before the rows are rebuilt.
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

    public class ObjSelectEditor : PropertyEditor<object>
    {
        /// <summary>
        /// The button that opens the option window. AwakeOverride adds its listener without a null
        /// check, so it must be assigned.
        /// </summary>
        [SerializeField]
        private Button m_input;//添加内容按钮
        /// <summary>
        /// Shows the current value converted through CDPName2UName, or the text of the option just
        /// picked.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Text text;//选择内容的 text 展示


        protected override void AwakeOverride()
        {
            base.AwakeOverride();

            m_input.onClick.AddListener(OnBtnClick);
        }

        protected override void OnDestroyOverride()
        {
            base.OnDestroyOverride();
            if (m_input != null)
            {
                m_input.onClick.RemoveListener(OnBtnClick);
            }
        }

        protected override void InitOverride(object target, object accessor, MemberInfo memberInfo, Action<object, object> eraseTargetCallback, string label = null)
        {
            base.InitOverride(target, accessor, memberInfo, eraseTargetCallback, label);

        }

        /// <summary>
        /// A null value leaves the label showing whatever it had before.
        /// </summary>
        protected override void SetInputField(object value)
        {
            if (value != null)
            {
                var displayName = value.ToString();

                // The converted display name replaces displayName in place through the ref
                // parameter; the raw value is shown if the call leaves it unchanged.
                GS2EditorIOC.CDPName2UName(displayName, ref displayName);
                text.text = displayName;
               
            }
        }
        /// <summary>
        /// The member must be a field carrying a CDPanelAttribute, because its resPath is read by
        /// reflection from that attribute. The method it names runs on Target, and its return value
        /// becomes the window's option source.
        /// </summary>
        private void OnBtnClick()
        {
            //选择窗口非自动打开 需要通过 参数1 输入函数名称

            var panelAttr = (MemberInfo as FieldInfo).GetCustomAttribute(typeof(CDPanelAttribute));
            var getElesFuncName = (string)panelAttr.GetType().GetField("resPath").GetValue(panelAttr);

            Debug.Log(" 添加被选值，使用参数" + getElesFuncName);

            SelectRTOptionWindow.OpenSelectDropDownOptionWindow(InvokeFuncByName(getElesFuncName), OnSelectItem);
        }

        /// <summary>
        /// The option's value is cast to string before it is stored, so options used here must
        /// carry string values. The label takes the option's text rather than a converted form of
        /// the stored value.
        /// </summary>
        private void OnSelectItem(SelectRTOption option)
        {
            
            SetValue((string)option.value);
            EndEdit();
            if (text != null)
            {
                text.text = option.text;
            }
        }

        /// <summary>
        /// Looks up a public or non-public instance method by exact name and calls it with no
        /// arguments. If there is no such method, it logs an error and returns null, and that null
        /// is then handed to the option window.
        /// </summary>
        private object InvokeFuncByName(string getElesFuncName)
        {            
            var methodInfo = Target.GetType().GetMethod(getElesFuncName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

            if (methodInfo == null)
            {
                Debug.LogError("找不到 函数 " + getElesFuncName);
                return null;
            }
            return methodInfo.Invoke(Target, null);
        }

        public string GetSelectWinParamFunName = "";
    }

    /// <summary>
    /// Lists edited by an add button instead of a type dropdown. The foldout, size field and row
    /// building work as in ListVHEditor.
    /// </summary>
    public class ListNEditor : Battlehub.RTEditor.IListEditor
    {

        private GameObject m_editorPrefab;
        private Type m_elementType;
        private IEditorsMap m_editorsMap;
        private System.Collections.IEnumerator m_coExpand;

        /// <summary>
        /// Optional. When unassigned, no click listener is registered and elements can only be
        /// added by other code.
        /// </summary>
        [SerializeField]
        private Button m_input;

        private System.Action OnAddEle;

        /// <summary>
        /// Registers the foldout, size-field and add-button listeners that OnDestroyOverride
        /// removes again, and shifts the size label right by Indent.
        /// </summary>
        protected override void AwakeOverride()
        {
            base.AwakeOverride();

            m_editorsMap = IOC.Resolve<IEditorsMap>();

            Expander.onValueChanged.AddListener(OnExpanded);
            SizeInput.onValueChanged.AddListener(OnSizeValueChanged);
            SizeInput.onEndEdit.AddListener(OnSizeEndEdit);

            RectTransform rt = SizeLabel.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.offsetMin = new Vector2(Indent, rt.offsetMin.y);
            }

            if (m_input != null)
            {
                m_input.onClick.AddListener(OnBtnClick);
            }
        }

        protected override void StartOverride()
        {
            base.StartOverride();

        }

        /// <summary>
        /// Each listener is removed only if its component still reads as non-null during teardown.
        /// </summary>
        protected override void OnDestroyOverride()
        {

            base.OnDestroyOverride();

            if (Expander != null)
            {
                Expander.onValueChanged.RemoveListener(OnExpanded);
            }

            if (SizeInput != null)
            {
                SizeInput.onValueChanged.RemoveListener(OnSizeValueChanged);
                SizeInput.onEndEdit.RemoveListener(OnSizeEndEdit);
            }

            if (m_coExpand != null)
            {
                StopCoroutine(m_coExpand);
                m_coExpand = null;
            }

            if (m_input != null)
            {
                m_input.onClick.RemoveListener(OnBtnClick);
            }
        }

        /// <summary>
        /// The expander sits at the given indent and the size label a further Indent to the right,
        /// so indent 20 with Indent 10 gives 30.
        /// </summary>
        protected override void SetIndent(float indent)
        {
            RectTransform rt = SizeLabel.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.offsetMin = new Vector2(indent + Indent, rt.offsetMin.y);
            }

            rt = Expander.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.offsetMin = new Vector2(indent, rt.offsetMin.y);
            }
        }

        /// <summary>
        /// The element type comes from GetElementType for arrays, else from the first generic
        /// argument. A CDPanelAttribute prefab wins over the editors map, and the editor destroys
        /// itself when no enabled prefab is found.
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
                if (actualElementType.IsDefined(typeof(CDPanelAttribute)))
                {
                    editor = CDInfoPanel.LoadVHEditorByAttribute((CDPanelAttribute)actualElementType.GetCustomAttribute(typeof(CDPanelAttribute)));
                }

                if (editor == null)
                {
                    editor = m_editorsMap.GetPropertyEditor(m_elementType);
                }

                if (m_editorsMap.IsPropertyEditorEnabled(m_elementType))
                {
                    m_editorPrefab = editor;
                }

                if (m_editorPrefab == null)
                {
                    Debug.LogWarning("Editor for " + memberInfo.Name + " not found");
                    Destroy(gameObject);
                }

                base.InitOverride(target, target, memberInfo, null, label);
            }
            else
            {
                if (m_elementType == null)
                {
                    Debug.LogWarning("Editor for " + memberInfo.Name + " not found");
                    Destroy(gameObject);
                }
            }

            // Up to 7 elements open at once, while 8 or more stay collapsed.
            if (StartExpanded)
            {
                IList value = GetValue();
                if (value != null)
                {
                    Expander.isOn = value.Count < 8;
                }
            }
        }

        /// <summary>
        /// Re-reads the list into m_currentValue so that ReloadOverride compares against the rows
        /// on screen, then creates or destroys those rows.
        /// </summary>
        private void OnExpanded(bool isExpanded)
        {
            SizeEditor.SetActive(isExpanded);
            Panel.gameObject.SetActive(isExpanded);
            m_currentValue = GetValue();

            if (isExpanded)
            {
                CreateElementEditors(m_currentValue);

            }
            else
            {

                foreach (Transform child in Panel)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Clears all rows and rebuilds them from m_currentValue; callers update m_currentValue
        /// first.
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
        /// A null list produces no rows. A prefab with a PropertyEditor edits slot i through an
        /// accessor, and one with a CDInfoPanel shows the record with a delete button wired to
        /// DeleteEle.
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
                    // The accessor reads and writes element i of this list through its Value
                    // property, so edits land in the list slot itself.
                    IListElementAccessor accessor=new IListElementAccessor(this, i, "Element " + i);
                    comp.Init(accessor, accessor, accessor.GetType().GetProperty("Value"),null, accessor.Name, OnValueChanging, OnValueChanged);                   

                }

                var panel = panelObj.GetComponent<CDInfoPanel>();
                if (panel != null)
                {
                    // Elements that are not BaseConfigData reach SetCD as null.
                    BaseConfigData targetCD = value[i] as BaseConfigData;
                    panel.SetCD(targetCD, false, ValueChanged);
                    panel.ShowDelteButton(true);
                    panel.DeleteBtnAction += DeleteEle;
                }

            }
        }

        /// <summary>
        /// Passed to each CDInfoPanel so a change inside a record fires this editor's value-changed
        /// callback.
        /// </summary>
        private void ValueChanged()
        {
            m_valueChangedCallback(); // 重绘面板          
        }               

        /// <summary>
        /// Forwards a child editor's edit start, so the change is recorded as an edit of the whole
        /// list member.
        /// </summary>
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

        protected override IList Resize(IList list, int size)
        {
            return list;
        }

        /// <summary>
        /// Invalid or negative text restores the shown count. A valid count rebuilds from the list
        /// that Resize returns, filling slots from the old count up to newList.Count with
        /// default-constructed elements when the type allows it.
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
                IList newList = Resize(list, length);

                if (length > 0)
                {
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
        /// A null member is replaced by a new empty instance of its declared type. Otherwise the
        /// size field shows the element count.
        /// </summary>
        protected override void SetInputField(IList value)
        {
            if (value == null)
            {
                IList createdValue = (IList)Activator.CreateInstance(MemberInfoType);

                SetValue(createdValue);
                return;
            }
            SizeInput.text = value.Count.ToString();

        }

        /// <summary>
        /// Only refreshes while expanded. A change of nullness or count rebuilds the size field and
        /// rows, and otherwise any element that differs under Equals rebuilds the rows from the new
        /// list.
        /// </summary>
        protected override void ReloadOverride()
        {
            if (!Expander.isOn)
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

                if (a == null && b == null)
                {
                    continue;
                }

                if (a == null || b == null)
                {
                    m_currentValue = currentValue;
                    BuildEditor();

                }

                else if (!a.Equals(b))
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
        /// Accepts either a CDInfoPanel, matched by reference against its m_converter, or a plain
        /// element value, matched with Equals. The search runs from the end and stops at the first
        /// hit, so for [1,2,1] with cdp 1 only index 2 is removed. The list is changed in place,
        /// then committed and rebuilt.
        /// </summary>
        public void DeleteEle(object cdp)
        {
            IList list = m_currentValue = GetValue();

            //有内存的 列表
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if( cdp is CDInfoPanel)
                {
                    CDInfoPanel tmpP = (cdp as CDInfoPanel);
                    if (list[i] == tmpP.m_converter)
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
                else
                {
                    if (list[i].Equals(cdp))
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
               
            }
            EndEdit();
            BuildEditor();
        }

        /// <summary>
        /// The member must be a field carrying a CDPanelAttribute, because its resPath is read by
        /// reflection from that attribute.
        /// </summary>
        private void OnBtnClick()
        {
            var panelAttr = (MemberInfo as FieldInfo).GetCustomAttribute(typeof(CDPanelAttribute));
            var getElesFuncName = (string)panelAttr.GetType().GetField("resPath").GetValue(panelAttr);

            // With no resPath, a new instance of the list's first generic argument is added (the
            // default value for a value type).
            if (string.IsNullOrEmpty(getElesFuncName) )
            {

                // 直接添加对象
                var targetObj = Activator.CreateInstance(MemberInfoType.GetGenericArguments()[0]);
                AddElement(targetObj);
                Debug.Log("直接加 默认值！");
                return;
            }

            //有函数名
            Debug.Log(" 添加被选值，使用参数" + getElesFuncName);

            // The method named by resPath supplies the window's options, and the chosen option's
            // value is appended through OnSelectItem.
            SelectRTOptionWindow.OpenSelectDropDownOptionWindow(InvokeFuncByName(getElesFuncName), OnSelectItem);
        }

        private void OnSelectItem(SelectRTOption option)
        {
            AddElement(option.value);
        }

        /// <summary>
        /// cd must not be null, since its type is read first. The target type is the member type's
        /// first generic argument, so the member must be a generic list. The element is appended in
        /// place to the list from GetValue, then committed, and the rows are rebuilt.
        /// </summary>
        private void AddElement(object cd)
        {
            var cdType = cd.GetType();

            var targetType = this.MemberInfoType.GetGenericArguments()[0];

            if (cdType.IsAssignableFrom(targetType) && cdType != targetType)
                {
                    Debug.LogError("错误的类型不能插入到list 中，目标类型" + targetType.Name + " ,实际插入元素类型 " + cdType.ToString());
                    return;
                }

                m_currentValue = GetValue();               
                m_currentValue.Add(cd);

                EndEdit();
                BuildEditor();
                EndEdit();
        }

        /// <summary>
        /// Searches only what GetMethods returns by default, which is public instance and static
        /// methods. Each method with a matching name is invoked with no arguments and the last
        /// result is kept. When no name matches, null is returned and handed to the option window.
        /// </summary>
        private object InvokeFuncByName(string getElesFuncName)
        {
            Type t= Target.GetType();           
            object options=null;
            foreach (var fun in t.GetMethods())
            {
                if (fun.Name == getElesFuncName)
                {
                    options = fun.Invoke(Target, null);
                }
            }
            return options;
        }
    }
}

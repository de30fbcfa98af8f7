/*
 * Shows a unit built from a config in an off-screen preview that renders into a RawImage, with
 * controls to fire, stop, replay, zoom, pan and drag gizmos. Until Initial creates the preview
 * camera and its render texture, Update returns early and does nothing. CreateUnit stores the
 * config, returns the previous unit through ReturnGo, asks GS2System for a new one and rebuilds
 * the gizmos. When the show toggle is on, each ShooterCommonAffectCD in rootPanel.CurCD gets one
 * gizmo. Each frame Update applies scroll zoom while the pointer is over the panel, pans on a
 * right or middle drag, and left-drags objects on the Boss layer picked by a ray through the
 * texture. Releasing a dragged gizmo replays the unit.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using GS2;
using UnityEngine.EventSystems;


public class PreviewBulletPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public ShooterEditPanel             rootPanel;
    [Tooltip  ("预览摄像机的原点位置，摄像机会还原时候也会回到这个位置")]
    public Vector2 OriganPreviewCameraPos;
    public RawImage                     previewRawImage;

    private RenderTexture               renderTexture;
    [HideInInspector]
    public Camera                       previewCamera;
    private float                       hwScale;
    public Toggle                       isShowShooterToggle;
    public Dropdown                     bossModelDropdown;
    public Button                       playBtn;
    public Button                       replayBtn;
    public Button                       stopBtn;
    public Button                       prtSCBtn;
    public Button                       zoomInBtn;
    public Button                       zoomOutBtn;
    public Button                       resetCamerBtn;
    public Text                         zoomText;

    private float lastRefreshTime = -999;
    private float spaceRefreshTime = 0.2f;

    private float orthographicScale = 1f;

    /// <summary>
    /// Starting orthographic size of the preview camera; it is also the 100% reference for the zoom
    /// label and the size that reset returns to.
    /// </summary>
    public uint cameraSize = 5;

    public uint scaleRate = 3;
    /// <summary>
    /// These limits are replaced from cameraSize and scaleRate when the preview camera is created.
    /// </summary>
    private float otherSize = 6;
    private float minSize  = 3;
    private float maxSize  = 18;

    public ShooterGizmo DemoGizmo;

    void Awake() {
        InitailUGUI();
    }

    /// <summary>
    /// Rebuilds the unit from the config last given to CreateUnit, and does nothing if no config
    /// has been given yet.
    /// </summary>
    public void Refresh() {
        lastRefreshTime = Time.time;
        ReCreateUnit();
    }

    /// <summary>
    /// Destroys the gizmos and any preview object, then hands the unit back with ReturnGo; gunCD is
    /// kept, so a later Refresh can rebuild the unit.
    /// </summary>
    public void ClosePanel() {
        ClearGizmos();
        ReleaseBoss();
        if (unit != null) {
            unit.ReturnGo();
            unit = null;
        }
    }

    public void Initial() {
        CreatePreviewRoom();
        InitailDropDown();
    }

    /// <summary>
    /// Runs its body only once, because the check is skipped after previewCamera exists. The
    /// texture uses the RawImage's sizeDelta as its pixel size, with a 24-bit depth buffer.
    /// </summary>
    void CreatePreviewRoom() {
        if (previewCamera == null) {
            renderTexture = new RenderTexture ((int)previewRawImage.rectTransform.sizeDelta.x, (int)previewRawImage.rectTransform.sizeDelta.y, 24);
            previewRawImage.texture = renderTexture;

            GameObject previewCameraGO = new GameObject ("PreviewCamera");
            previewCamera = previewCameraGO.AddComponent<Camera>();
            previewCamera.CopyFrom (Camera.main);
            previewCameraGO.transform.position = new Vector3 (OriganPreviewCameraPos.x, OriganPreviewCameraPos.y, Camera.main.gameObject.transform.position.z);
            previewCameraGO.tag = "Untagged";
            // Copies the main camera's settings, then renders one depth below it and only into the
            // render texture, so it never draws to the screen.
            previewCamera.depth = Camera.main.depth - 1;
            //不需要 显示 HideInPreviewCamera 图层的物体
            previewCamera.cullingMask = ~(1 << LayerMask.NameToLayer("HideInPreviewCamera"));
            previewCamera.orthographic = true;
            // The zoom range comes from cameraSize: with 5 and a scaleRate of 3, minSize = 5 / 3 ≈
            // 1.67 and maxSize = 15.
            otherSize = previewCamera.orthographicSize = cameraSize;
            minSize = otherSize / scaleRate;
            maxSize = otherSize * scaleRate;
            previewCamera.targetTexture = renderTexture;
            //NOTE  Skybox  in Unity 5.6 or 4.6 doens't draw anything 
            previewCamera.clearFlags = CameraClearFlags.SolidColor;
        }
    }
    private void InitailUGUI() {
        isShowShooterToggle.onValueChanged.AddListener(OnIsShowShooterToggle);
        bossModelDropdown.onValueChanged.AddListener(OnBossModelDropdown);
        playBtn.onClick.AddListener(OnPlayBtn);
        replayBtn.onClick.AddListener(OnReplayBtn);
        stopBtn.onClick.AddListener(OnStopBtn);
        prtSCBtn.onClick.AddListener(OnPrtSCBtn);
        zoomInBtn.onClick.AddListener(OnZoomInBtn);
        zoomOutBtn.onClick.AddListener(OnZoomOutBtn);
        resetCamerBtn.onClick.AddListener(OnResetCameraBtn);
    }

    /// <summary>
    /// The bool argument is ignored because RebuildShooter reads the toggle's isOn itself.
    /// </summary>
    public void OnIsShowShooterToggle(bool res) {
        RebuildShooter();
    }


    /// <summary>
    /// Sends ShooterFire with true to the current unit; nothing happens when there is no unit.
    /// </summary>
    public void OnPlayBtn() {
        if (unit == null) return;
        unit.HandleEvent(GS2UnitEventType.ShooterFire, new object[]{true});
    }

    /// <summary>
    /// Recreates the unit from gunCD before firing, so each replay starts from a fresh unit; it
    /// fires only if unit is non-null after the rebuild.
    /// </summary>
    public void OnReplayBtn() {
        ReCreateUnit();
        if (unit != null) {
            unit.HandleEvent(GS2UnitEventType.ShooterFire, new object[]{true});
        }
    }

    public void OnStopBtn() {
        if (unit == null) return;
        unit.HandleEvent(GS2UnitEventType.ShooterFire, new object[]{false});
    }

    public void OnPrtSCBtn() {
        CreatePng(gunCD.pName);
    }
    //摄像机的缩放
    public void OnZoomOutBtn() {
        ZoomCamera(1f);
    }
    public void OnZoomInBtn() {
        ZoomCamera(-1f);
    }

    /// <summary>
    /// Adds the step to the orthographic size, then clamps it to [minSize, maxSize]; a larger size
    /// shows more of the scene. At the max of 15, another +1 stays at 15.
    /// </summary>
    void ZoomCamera(float size) {
        previewCamera.orthographicSize += size;
        previewCamera.orthographicSize = Mathf.Clamp(previewCamera.orthographicSize, minSize, maxSize);
        UpdateZoomText();
    }
    public void OnResetCameraBtn() {
        // Back to the origin, at the main camera's z as when the camera was created.
        previewCamera.transform.position = new Vector3 (OriganPreviewCameraPos.x, OriganPreviewCameraPos.y, Camera.main.gameObject.transform.position.z);
        // Restoring the size sets the zoom back to 100%.
        previewCamera.orthographicSize = cameraSize;
        UpdateZoomText();
    }
    /// <summary>
    /// Shows the current size as a percent of cameraSize, cut to an integer. At size 1.67 with
    /// cameraSize 5 that is 33.4, shown as "33%". Zooming out raises the number.
    /// </summary>
    void UpdateZoomText() {
        float s = (previewCamera.orthographicSize / cameraSize) * 100;
        s = (int)s;
        zoomText.text = s + "%";
    }

    /// <summary>
    /// Setting isOn raises onValueChanged when the value changes, which rebuilds the gizmos through
    /// OnIsShowShooterToggle.
    /// </summary>
    public void IsShowShooter(bool res) {
        isShowShooterToggle.isOn = res;
    }

    #region shooter的创建  范围显示
    /// <summary>
    /// Clears first, so repeated calls never stack gizmos, and a toggle that is off leaves none.
    /// Entries of CurCD.cds that are not ShooterCommonAffectCD are skipped.
    /// </summary>
    void RebuildShooter() {
        ClearGizmos();
        if (isShowShooterToggle.isOn) {
            for (int i = 0; i < rootPanel.CurCD.cds.Count; i++) {
                ShooterCommonAffectCD aff = rootPanel.CurCD.cds[i] as ShooterCommonAffectCD;
                if (aff != null) {
                    CreateGizmo(aff);
                }
            }
        }
    }
    private List<ShooterGizmo> gizmos = new List<ShooterGizmo>();

    /// <summary>
    /// Destroy is deferred until the end of the frame, and the list is emptied at once, so the
    /// tracked gizmos are dropped immediately.
    /// </summary>
    void ClearGizmos() {
        for (int i = gizmos.Count -1 ; i >= 0; i--) {
            GameObject.Destroy(gizmos[i].gameObject);
        }
        gizmos.Clear();
    }

    /// <summary>
    /// Clones DemoGizmo's GameObject, binds it to the current unit and the affect config, and
    /// tracks it so ClearGizmos can remove it.
    /// </summary>
    public void CreateGizmo(ShooterCommonAffectCD aff) {
        GameObject go = GameObject.Instantiate(DemoGizmo.gameObject);
        ShooterGizmo gizmo = go.GetComponent<ShooterGizmo>();
        gizmo.Initial(unit,aff);
        gizmos.Add(gizmo);
    }
    #endregion
    #region 创建单位
    //谨慎修改 尤其是属性窗体的嵌套问题，不能出现互相引用 你会死的很惨的
    public void ReCreateUnit() {
        CreateUnit(gunCD, Vector3.zero);
    }
    /// <summary>
    /// The current preview unit. It is set by the creation callback and handed back with ReturnGo
    /// before any replacement.
    /// </summary>
    private GS2.Unit unit;
    /// <summary>
    /// Last config given to CreateUnit. It is stored before the GS2System check, so a Refresh after
    /// initialisation can still build it.
    /// </summary>
    BaseConfigData gunCD;
    /// <summary>
    /// A null config changes nothing. Otherwise the config is stored, and the method stops if
    /// GS2System is not initialised. The old unit is returned before a new one is requested, and
    /// the gizmos are rebuilt at the end.
    /// </summary>
    public void CreateUnit(BaseConfigData cdName, Vector3 pos) {
        if (cdName == null) {
            return;
        }
        gunCD = cdName;
        if (!GS2System.IsInitial()) {
            return;
        }
        if (unit != null) {
            unit.ReturnGo();
            unit = null;
        }

        Action<GameObject> act = (go) => {
            unit = go.GetComponent<GS2.Unit>();
            // The cast from Vector2 gives z = 0, so the unit sits at the camera's origin x and y
            // with z = 10.
            unit.transform.position = (Vector3)OriganPreviewCameraPos + new Vector3(0, 0, 10);
        };
        GS2System.CreateUnit(null, cdName, 1, act);
        RebuildShooter();
    }
    #endregion


     GameObject previewObject;
    public void OnBossModelDropdown(int index) {

    }

    /// <summary>
    /// Replaces the dropdown's options with a single "None" entry.
    /// </summary>
    private void InitailDropDown() {
        List<Dropdown.OptionData> listOpt = new List<Dropdown.OptionData>();
        listOpt.Add(new UnityEngine.UI.Dropdown.OptionData("None"));
        bossModelDropdown.options = listOpt;
    }
    void ReleaseBoss() {
        if (previewObject != null) {
            Destroy(previewObject);
            previewObject = null;
        }
    }

    /// <summary>
    /// Cached from previewCamera in the first Update in which it exists.
    /// </summary>
    Camera cam;
    GameObject gizmoGO;
    public static string btnName;
    ShooterGizmo dragGizmo;
    /// <summary>
    /// Maps the mouse position inside the RawImage to pixel coordinates of the render texture,
    /// because the preview camera renders into it. For example, an image 200 wide with the pointer
    /// 50 from its left edge gives x = 0.25 * renderTexture.width.
    /// </summary>
    Vector3 GetRTexture() {
        Vector2 v2;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(previewRawImage.rectTransform, Input.mousePosition, null, out v2);
        // The local point is measured from the rect's pivot; adding half of sizeDelta moves it to
        // the bottom-left corner when the pivot is centred, which gives 0..width before scaling.
        v2.x += previewRawImage.rectTransform.sizeDelta.x / 2;
        v2.y += previewRawImage.rectTransform.sizeDelta.y / 2;
        float x = (v2.x / previewRawImage.rectTransform.sizeDelta.x) * renderTexture.width;
        float y = (v2.y / previewRawImage.rectTransform.sizeDelta.y) * renderTexture.height;
        return new Vector3(x, y, Input.mousePosition.z);
    }

    Vector3 screenSpace;
    Vector3 offset;

    public bool isDrage;
    /// <summary>
    /// Zoom and pan run before picking. Picking repeats each frame only while no drag is active, so
    /// the target and grab offset freeze on the frame the left button takes hold of a gizmo.
    /// </summary>
    void Update() {
        if (cam == null) {
            cam = previewCamera;
            if (cam == null) {
                return;
            }
        }
        //鼠标滚轮
        UpdateScrollWheel();

        //移动摄像机
        MovePreviewCamera();

        //确定 摄像机 到 预览图片的点
        //这一部分是射线检测，屏幕点击处发射一条射线检测碰撞器，如果碰到可拖拽物体就y=物体的某个坐标轴赋值给screenspace。
        Vector3 rtPoint = GetRTexture ();
        // The ray uses render-texture pixels because cam renders into renderTexture, not to the
        // screen.
        Ray ray = cam.ScreenPointToRay (rtPoint);
        if (!isDrage) {
            RaycastHit hit;
            // Only colliders on the Boss layer are hit. A hit object without a ShooterGizmo leaves
            // dragGizmo null, so it is not moved.
            if (Physics.Raycast (ray, out hit, Mathf.Infinity, LayerMask.GetMask("Boss"))) {
                gizmoGO = hit.collider.gameObject;
                screenSpace = cam.WorldToScreenPoint (gizmoGO.transform.position);
                // The offset keeps the grab point under the cursor so the object does not snap its
                // centre to it. screenSpace.z keeps the object's depth for ScreenToWorldPoint.
                offset = gizmoGO.transform.position - cam.ScreenToWorldPoint (new Vector3 (rtPoint.x, rtPoint.y, screenSpace.z));
                dragGizmo = gizmoGO.GetComponent<ShooterGizmo>();
            }
            else {
                dragGizmo = null;
            }
        }
        if (Input.GetMouseButton (0)) {
            //这一部分是移动物体
            Vector3 curScreenSpace = new Vector3 (rtPoint.x, rtPoint.y, screenSpace.z);
            Vector3 curPos = cam.ScreenToWorldPoint (curScreenSpace) + offset;
            if (dragGizmo != null) {
                #region 更新锚点和  影响范围敌人的位置
                gizmoGO.transform.position = curPos;
                #endregion
            }
            // isDrage is true only while a gizmo is held; a press that misses leaves it false, so
            // picking continues on each frame.
            isDrage = dragGizmo != null;
        }
        else {
            // When a left drag of a gizmo ends, the unit is recreated and fires again so the
            // preview reflects the moved marker.
            if (isDrage == true) {
                OnReplayBtn();
            }

            isDrage = false;
        }
    }

    /// <summary>
    /// Works only while the pointer is over the panel. Scrolling down shrinks the size by 0.3 and
    /// so zooms in; scrolling up zooms out. Both checks read the same axis value, so at most one
    /// step happens per frame.
    /// </summary>
    void UpdateScrollWheel() {
        if (isHover) {
            if (Input.GetAxis("Mouse ScrollWheel") < 0) {
                ZoomCamera(-0.3f);
            }
            if (Input.GetAxis("Mouse ScrollWheel") > 0) {
                ZoomCamera(0.3f);
            }
        }
    }

    bool isHover;

    public void OnPointerEnter(PointerEventData eventData) {
        isHover = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        isHover = false;
    }

    public float DragRate = 0.01f;

    Vector3 lastPoint;
    bool    isDragging;
    /// <summary>
    /// A right or middle press over the panel starts a pan, which goes on after the pointer leaves
    /// until either of those buttons is released. The camera moves against the mouse delta: 100 px
    /// to the right with a DragRate of 0.01 moves it 1 unit left, so the scene follows the cursor.
    /// </summary>
    void MovePreviewCamera() {
        if (Input.GetMouseButton(1) || Input.GetMouseButton(2)) {
            if (isHover) {
                if (!isDragging) {
                    // The start point is captured only on the first frame, so the first delta is
                    // zero and the camera does not jump.
                    lastPoint = Input.mousePosition;
                }

                isDragging = true;
            }
        }
        if (Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2)) {
            isDragging = false;
        }
        if (isDragging) {
            Vector3 newLastPoint = Input.mousePosition;
            Vector3 mDis = newLastPoint - lastPoint;
            previewCamera.transform.position += mDis * DragRate * -1f;
            lastPoint = newLastPoint;
        }
    }
    #region 预览图片导出
    public void CreatePng(string picName) {
        string pngPath = GetPngPath();
    }

    /// <summary>
    /// Unlike SaveRenderTextureToPNG, this reads a region the size of this panel, at an offset
    /// taken from the RawImage size and the panel's local position. pngName must carry its own
    /// extension. The previous active target is restored at the end.
    /// </summary>
    public bool SaveRenderTextureToPNG2(RenderTexture rt, string contents, string pngName) {
        RenderTexture prev = RenderTexture.active;
        RenderTexture.active = rt;

        RectTransform rtTrans = transform as RectTransform;
        transform.InverseTransformPoint(previewRawImage.transform.position);
        float x = previewRawImage.rectTransform.rect.width / 2 + rtTrans.transform.localPosition.x;
        float y = previewRawImage.rectTransform.rect.height / 2 - rtTrans.transform.localPosition.y;
        Texture2D png = new Texture2D((int)rtTrans.rect.width, (int)rtTrans.rect.height, TextureFormat.ARGB32, false);
        png.ReadPixels(new Rect(x, y, (int)rtTrans.rect.width, (int)rtTrans.rect.height), 0, 0);
        byte[] bytes = png.EncodeToPNG();
        if (!Directory.Exists(contents)) {
            Directory.CreateDirectory(contents);
        }
        FileStream file = File.Open(contents + "/" + pngName, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(bytes);
        file.Close();
        Texture2D.DestroyImmediate(png);
        RenderTexture.active = prev;
        return true;
    }

    /// <summary>
    /// Makes rt the active target so ReadPixels copies all of it, then encodes it as PNG. It
    /// creates the directory if needed, overwrites contents/pngName.png and restores the previous
    /// active target. It returns true whenever it completes.
    /// </summary>
    public bool SaveRenderTextureToPNG(RenderTexture rt, string contents, string pngName) {
        RenderTexture prev = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D png = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
        png.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        byte[] bytes = png.EncodeToPNG();
        if (!Directory.Exists(contents)) {
            Directory.CreateDirectory(contents);
        }
        FileStream file = File.Open(contents + "/" + pngName + ".png", FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(bytes);
        file.Close();
        Texture2D.DestroyImmediate(png);
        RenderTexture.active = prev;
        return true;
    }

    string GetPngPath() {
        return "";
    }


    #endregion
}

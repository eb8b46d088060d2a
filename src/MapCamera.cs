/*
 * Pans and pinch-zooms a map by moving and scaling this RectTransform inside its parent, which
 * serves as the viewport. It registers with the XInputManagerNew singleton in OnAwake and
 * unregisters in OnRelease. Each touch batch reaches IXInputManagerNew_HandleTouch, which drops
 * touches that began over the info or command cards, then treats one touch as a drag and two as a
 * pinch. After every batch the anchored position and scale are copied into cameraPosition and
 * cameraScale, which WriteTo saves and ReadFrom restores. CameraRect turns the transform into the
 * visible area in unscaled map units, and SetCameraFocus uses it to centre a map point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapCamera : XMonoObject, IXInputManagerNew, IXMemoryStream
{
    //basic
    public static MapCamera Current { get; private set; }
    public RectTransform rectTransform { get; private set; }
    /// <summary>
    /// Written first by WriteTo and read first by ReadFrom, ahead of the four floats.
    /// </summary>
    private static int Version = 1;

    //camera property
    private Vector2 cameraPosition;
    /// <summary>
    /// Together with cameraPosition, holds the last anchored position and scale: set in OnStart,
    /// after each touch batch and by ReadFrom.
    /// </summary>
    private Vector2 cameraScale;
    /// <summary>
    /// Anchored position when the current one-finger drag began; the drag adds the finger's offset
    /// from its begin position to it.
    /// </summary>
    [HideInInspector]
    public Vector2 originalMapPosition;

    /// <summary>
    /// Distance a finger must travel from its begin position before the touch counts as moved.
    /// </summary>
    private double minimumMoveDistanceForTouchEvent;

    //camera status
    public bool touching { get; private set; }
    public bool moving { get; private set; }
    public bool zooming { get; private set; }
    /// <summary>
    /// One snapshot slot filled by CameraInfoBackup and reapplied by CameraInfoRestore; a second
    /// backup overwrites the first.
    /// </summary>
    Vector2 backupPosition;
    Vector2 backupScale;
    /// <summary>
    /// Becomes true when a drag passes the movement threshold or a pinch happens; cleared when a
    /// new drag starts, when a batch has no valid touches, or in OnUpdate after a release.
    /// </summary>
    public bool movedInThisTouchProcess { get; private set; }
    /// <summary>
    /// Scale ceiling for pinch zoom and SetZoomFiilToParentTransform; pinch caps its uniform scale
    /// by both components. OnAwake sets it to (1, 1).
    /// </summary>
    public Vector2 MaxZoom { get; set; }
    /// <summary>
    /// X scale when the current pinch began; each pinch frame scales from this value, not from the
    /// previous frame.
    /// </summary>
    float zoomBeginScale = 0f;
    /// <summary>
    /// Set by a pinch. While it is set, a single touch that has not been released moves nothing,
    /// until a release or an empty batch clears it.
    /// </summary>
    bool doNotProcessMoveInCurrentCycle = false;

    /// <summary>
    /// Field order here must match the reads in ReadFrom: version, position x and y, scale x and y.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(cameraPosition.x);
        memoryStream.Write(cameraPosition.y);
        memoryStream.Write(cameraScale.x);
        memoryStream.Write(cameraScale.y);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        float cameraPositionX = memoryStream.ReadFloat();
        float cameraPositionY = memoryStream.ReadFloat();
        float cameraScaleX = memoryStream.ReadFloat();
        float cameraScaleY = memoryStream.ReadFloat();

        cameraPosition = XVector2Helper.Create(cameraPositionX, cameraPositionY);
        cameraScale = XVector2Helper.Create(cameraScaleX, cameraScaleY);

        // The loaded values go straight onto the transform, so the view changes at once.
        rectTransform.anchoredPosition = cameraPosition;
        rectTransform.localScale = cameraScale;
    }

    //life cycle
    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        rectTransform = this.GetComponent<RectTransform>();

        //camera status init
        touching = false;
        moving = false;
        zooming = false;

        //시작시에 지도 전체가 모두 나올 수 있게 화면 비율에 따라 확대상태 셋팅
        Vector2 screenSize = XDeviceInfo.ScreenSizeScreenCoordinate();
        if (screenSize.x > rectTransform.sizeDelta.x)
        {
            // Scale is screen width over map width, for example a 1000-wide screen on a 2000-wide
            // map gives 0.5. In the else branch a result below 0.8 is raised to 0.8.
            rectTransform.localScale = XVector2Helper.Create(screenSize.x / rectTransform.sizeDelta.x);
        }
        else
        {
            rectTransform.localScale = XVector2Helper.Create(screenSize.x / rectTransform.sizeDelta.x);
            if (rectTransform.localScale.x < 0.8f)
            {
                rectTransform.localScale = XVector2Helper.Create(0.8f, 0.8f);
            }
        }
        this.movedInThisTouchProcess = false;

        // Paired with the unregister call in OnRelease.
        XSingleton<XInputManagerNew>.Instance.EventListener_Register(this);

        this.MaxZoom = XVector2Helper.Create(1f, 1f);

        // Length of (width / 200, height / 200) in screen pixels, for example about 11 on a
        // 1920×1080 screen, since (9.6, 5.4) has length near 11.0.
        minimumMoveDistanceForTouchEvent = XVector2Extension.Distance(
            XVector2Helper.Create(0f), XVector2Helper.Create((float)Screen.width / 200, (float)Screen.height / 200));
    }

    protected override void OnRelease()
    {
        base.OnRelease();
        // Unregisters only while the singleton still reports itself valid.
        if(XSingleton<XInputManagerNew>.InstanceValid)
            XSingleton<XInputManagerNew>.Instance.EventListener_Unregister(this);
    }

    protected override void OnStart()
    {
        base.OnStart();
        // Copies the position and scale that OnAwake chose, so saves made before any touch hold
        // real values.
        cameraPosition = rectTransform.anchoredPosition;
        cameraScale = rectTransform.localScale;
    }

    /// <summary>
    /// Set when the last single touch is released. OnUpdate then waits until the input manager has
    /// no valid input before clearing movedInThisTouchProcess, so the flag still holds after the
    /// release frame.
    /// </summary>
    bool checkTouchValid = false;
    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (checkTouchValid == true)
        {
            if (XSingleton<XInputManagerNew>.Instance.ValidInputExists() == false)
            {
                checkTouchValid = false;
                this.movedInThisTouchProcess = false;
            }
        }
    }

    public void IXInputManagerNew_HandleTouch(List<XInputUnitNew> inputUnitList)
    {
        // Touches are filtered against the parent rect, the fixed viewport, and not against the
        // moving, scaled map.
        RectTransform rt = this.transform.parent.GetComponent<RectTransform>();
        List<XInputUnitNew> validInputList = XInputRectTransform.ValidInputUnitList(rt, inputUnitList);

        // Loops over a clone because removing from a List while enumerating that same list throws.
        foreach (var item in validInputList.Clone())
        {
            //title with camera move should be cared
            if (BattleUnitInfoCardController.Current != null && BattleUnitInfoCardController.Current.rectTransform.Contains(item.beginPosition) == true)
            {
                validInputList.Remove(item);
            }
            else if (NationInfocardController.Current != null && NationInfocardController.Current.rectTransform.Contains(item.beginPosition) == true)
            {
                validInputList.Remove(item);
            }
            else if (ScenePlayBuildingCommandCardController.Current != null && ScenePlayBuildingCommandCardController.Current.rectTransform.Contains(item.beginPosition) == true)
            {
                validInputList.Remove(item);
            }
            else
            {
                //non processed
            }
        }

        // No valid touch left resets every touch flag, including movedInThisTouchProcess.
        if (validInputList.Count == 0)
        {
            this.touching = false;
            this.moving = false;
            this.zooming = false;
            doNotProcessMoveInCurrentCycle = false;
            this.movedInThisTouchProcess = false;
        }
        else if (validInputList.Count == 1)
        {
            if (validInputList[0].state == XInputUnitNew.State.Released ||
                validInputList[0].state == XInputUnitNew.State.Canceled)
            {
                //ひとつしか触っていない場合には、ドラッグを解除して、ズームがあった場合に備えてTouch中のフラグも解除
                this.touching = false;
                this.moving = false;
                this.zooming = false;
                doNotProcessMoveInCurrentCycle = false;
                checkTouchValid = true;
            }
            else
            {
                if (doNotProcessMoveInCurrentCycle == true)
                {
                }
                else
                {
                    // On the first frame of a drag, records the start position and clears the
                    // moved flag.
                    if (this.touching == false)
                    {
                        this.touching = true;
                        this.originalMapPosition = this.rectTransform.anchoredPosition;
                        this.movedInThisTouchProcess = false;
                    }
                    if (validInputList[0].state == XInputUnitNew.State.Moved)
                    {
                        // The distance is measured from where the touch began, so small jitter
                        // never marks the touch as moved.
                        if (XVector2Extension.Distance(validInputList[0].beginPosition, validInputList[0].currentPosition) > minimumMoveDistanceForTouchEvent)
                        {
                            this.movedInThisTouchProcess = true;
                        }
                    }

                    this.touching = true;
                    // The drag is absolute, not summed per frame. For example, with the touch
                    // begun at (100, 100), now at (130, 90), and a start position of (-200, -50),
                    // the result is (-170, -60).
                    Vector2 movedPosition = validInputList[0].currentPosition - validInputList[0].beginPosition;
                    rectTransform.anchoredPosition = this.originalMapPosition + movedPosition;
                    this.moving = true;
                    CheckCameraBound();
                    this.zooming = false;
                }
            }

        }
        else if (validInputList.Count == 2)
        {
            if (this.zooming == false)
            {
                //確大が開始したとき
                this.zooming = true;
                this.zoomBeginScale = rectTransform.localScale.x;
            }
            this.movedInThisTouchProcess = true;
            doNotProcessMoveInCurrentCycle = true;
            XInputUnitNew firstInputUnit = validInputList[0];
            XInputUnitNew secondInputUnit = validInputList[1];
            // Scale follows the ratio of squared distances, so it grows with the square of the
            // spread. Fingers going from 100 to 150 apart at scale 1 give 2.25, which is then
            // capped by MaxZoom.
            float beginDistanceSqr = (firstInputUnit.beginPosition - secondInputUnit.beginPosition).sqrMagnitude;
            float currentDistanceSqr = (firstInputUnit.currentPosition - secondInputUnit.currentPosition).sqrMagnitude;
            float resultScale = zoomBeginScale * currentDistanceSqr / beginDistanceSqr;

            // The visible rect is taken before rescaling so that its centre can be refocused
            // afterwards, which keeps the same map point in the middle of the view.
            XRect2D cameraRectOld = this.CameraRect();
            if (resultScale > this.MaxZoom.x)
            {
                resultScale = this.MaxZoom.x;
            }
            if (resultScale > this.MaxZoom.y)
            {
                resultScale = this.MaxZoom.y;
            }
            rectTransform.localScale = XVector2Helper.Create(resultScale, resultScale);
            this.zooming = true;
            this.moving = true;
            this.movedInThisTouchProcess = true;
            SetCameraFocus(cameraRectOld.Center());
        }

        // Keeps the saved camera values in step with the transform after every batch.
        cameraPosition = rectTransform.anchoredPosition;
        cameraScale = rectTransform.localScale;
    }

    #region camera position and scale
    /// <summary>
    /// Origin is -anchoredPosition / scale and size is parent size / scale. For example, position
    /// (-200, -100), scale 2 and an 800×600 parent give x 100, y 50 and size 400×300.
    /// </summary>
    public XRect2D CameraRect()
    {//지도상 너비로 바꾸어서 리턴
        XRect2D rect = new XRect2D
            (
            -rectTransform.anchoredPosition.x / rectTransform.localScale.x,
            -rectTransform.anchoredPosition.y / rectTransform.localScale.y,
            rectTransform.parent.GetComponent<RectTransform>().sizeDelta.x / rectTransform.localScale.x,
            rectTransform.parent.GetComponent<RectTransform>().sizeDelta.y / rectTransform.localScale.y
            );
        return rect;
    }

    public void SetCameraFocus(RectTransform rectTransform)
    {
        this.SetCameraFocus(this.PositionInMap(rectTransform));
    }

    public Vector2 PositionInMap(RectTransform rectTransform)
    {
        // The result is in this map's coordinates, the space SetCameraFocus centres on.
        return this.rectTransform.PositionInTransformAsReferenceResolution(rectTransform.position);
    }

    public void SetCameraFocus(TileController tileController)
    {
        this.SetCameraFocus(tileController.rectTransform);
    }

    /// <summary>
    /// Works out to parentSize / 2 - center × scale per axis. With scale 2, an 800-wide parent and
    /// centre x 300, x becomes 400 - 600 = -200. It uses the current scale, so set the zoom before
    /// focusing.
    /// </summary>
    public void SetCameraFocus(Vector2 cameraCenter)
    {
        this.rectTransform.anchoredPosition = XVector2Helper.Create(
            -cameraCenter.x * this.rectTransform.localScale.x + this.CameraRect().size.x / 2f * this.rectTransform.localScale.x,
            -cameraCenter.y * this.rectTransform.localScale.y + this.CameraRect().size.y / 2f * this.rectTransform.localScale.y);
        CheckCameraBound();
    }

    public void CameraInfoBackup()
    {
        this.backupPosition = this.rectTransform.anchoredPosition;
        this.backupScale = this.rectTransform.localScale;
    }

    public void CameraInfoRestore()
    {
        this.rectTransform.anchoredPosition = this.backupPosition;
        this.rectTransform.localScale = this.backupScale;
        CheckCameraBound();
    }

    public void CheckCameraBound()
    {

    }
    #endregion

    #region utility
    /// <summary>
    /// Fits the map into the parent. Without a fixed aspect ratio, each axis gets parent / map
    /// size, capped per axis, with the map at the origin. With a fixed ratio, the smaller ratio is
    /// capped by both MaxZoom components and the map is centred. For example, a parent of 800×600
    /// and a map of 1600×800 give ratios 0.5 and 0.75, scale 0.5 and position (0, 100).
    /// </summary>
    public void SetZoomFiilToParentTransform(bool fixedAspectRatio)
    {
        RectTransform rtCamera = this.GetComponent<RectTransform>();
        RectTransform rtParent = this.transform.parent.GetComponent<RectTransform>();
        float scaleX = rtParent.sizeDelta.x / rtCamera.sizeDelta.x;
        float scaleY = rtParent.sizeDelta.y / rtCamera.sizeDelta.y;

        if (fixedAspectRatio == false)
        {
            rtCamera.anchoredPosition = XVector2Helper.Create(0f);
            if (scaleX > this.MaxZoom.x)
            {
                scaleX = this.MaxZoom.x;
            }
            if (scaleY > this.MaxZoom.y)
            {
                scaleY = this.MaxZoom.y;
            }
            rtCamera.localScale = XVector2Helper.Create(scaleX, scaleY);
        }
        else
        {
            float scale;
            if (scaleX < scaleY)
            {
                scale = scaleX;
            }
            else
            {
                scale = scaleY;
            }

            //最大値を超えていないかを確認
            if (scale > this.MaxZoom.x)
            {
                scale = this.MaxZoom.x;
            }
            if (scale > this.MaxZoom.y)
            {
                scale = this.MaxZoom.y;
            }

            float anchoredPositionX = (rtParent.sizeDelta.x - rtCamera.sizeDelta.x * scale) / 2f;
            float anchoredPositionY = (rtParent.sizeDelta.y - rtCamera.sizeDelta.y * scale) / 2f;
            rtCamera.anchoredPosition = XVector2Helper.Create(anchoredPositionX, anchoredPositionY);
            rtCamera.localScale = XVector2Helper.Create(scale, scale);
        }
    }
    #endregion
}

/*
 * A touch-driven button that can also be dragged. Each frame Update walks the touches: a press
 * that hits this collider records the finger, and the Ended and Canceled phases for that finger
 * release it. OnClick fires only if the finger is still over the button when lifted. Dragging
 * moves the object along the camera ray at the depth where it was grabbed, and the handler is told
 * about clicks, drops and cancelled drops. The static block flag releases and cancels every button
 * at once.
 */
using UnityEngine;

public class csSimpleButton : csMobileHelper {
    public int id;
    public csMobileHelper handler;
    public csSimpleColorLerp react;
    public csSimpleMotion motion;
    public bool strictTouch = false;
    public bool draggable = false;
    public bool isDragging { get { return _isDragging; } }
    [HideInInspector]
    public Vector3 positionB4Drag;
    protected bool _isDragging = false;
    public Camera myCam = null;
    
    private bool _bPushed = false;
    private int fingerID = -1;
    private float normalDistance, _normalDistance;
    protected Vector3 pivot = Vector3.zero;

    // double click event
    private float tDoubleClick = 0;

    /// <summary>
    /// Shared by every button. While set, Update releases any press and cancels any drag instead of
    /// reading touches.
    /// </summary>
    public static bool block = false;

    public override void Start() {
        base.Start();
        if (myCam == null) FindProperCamera();
    }

    /// <summary>
    /// The camera comes from the object's layer. Layer 8 keeps the main camera; layer 0 looks for
    /// the unit-follow camera. Layers 10 and 31 also switch on strictTouch and only take their
    /// camera when it belongs to this button's hierarchy.
    /// </summary>
    private void FindProperCamera()
    {
        myCam = Camera.main;
        if (gameObject.layer == 8) return;

        foreach (Camera c in Camera.allCameras) {
            switch (gameObject.layer) {
                case 0:
                    if (c.name == "Camera:UnitFollow") myCam = c;
                    break;
                case 10:
                    if (c.name == "Camera:Document") {
                        strictTouch = true;
                        if (IsMyLineage(c.transform)) myCam = c;
                    }
                    break;
                case 31:
                    if (c.name == "Camera:Overlay") {
                        strictTouch = true;
                        if (IsMyLineage(c.transform)) myCam = c;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// With the default nLimit of 1, only the direct parent is compared with the camera's root.
    /// </summary>
    private bool IsMyLineage(Transform t, int nLimit = 1) {
        Transform tLineage = transform.parent;
        for (int i = 0; i < nLimit && tLineage != null; i++) {
            if (t.root == tLineage) return true;
            tLineage = tLineage.parent;
        }
        return false;
    }
    private bool IsTouched(Vector3 posScreen) {
        if (myCam == null) FindProperCamera();
        Ray r = myCam.ScreenPointToRay(posScreen);
        RaycastHit rh;
        // With strictTouch, a layer-masked hit is tried first; if it misses, any hit counts, so the hit
        // distance is saved for dragging.
        if ((strictTouch && Physics.Raycast(r, out rh, Mathf.Infinity, 1 << gameObject.layer)) || Physics.Raycast(r, out rh, Mathf.Infinity)) {
            _normalDistance = rh.distance;
            return rh.collider == collider;
        }
        return false;
    }
    public override void Update() {
        if (block) {
            if (_bPushed) OnUp();
            if (_isDragging) OnDropCancel();
            return;
        }
        foreach (Touch touch in Input.touches) {
            switch (touch.phase) {
                case TouchPhase.Began:
                    if (IsTouched(touch.position)) {
                        fingerID = touch.fingerId;
                        _bPushed = true;

                        OnDown();
                        // IsTouched has just stored the hit distance in _normalDistance, which
                        // OnDragStart reads.
                        if (draggable) OnDragStart(touch.position);
                    }
                    break;
                case TouchPhase.Moved:
                    if (_isDragging && fingerID == touch.fingerId) OnMove(touch.position);
                    break;
                case TouchPhase.Ended:
                    if (fingerID == touch.fingerId) {
                        if (_bPushed) {
                            if (_isDragging) OnDragEnd(touch.position);
                            OnUp();
                            // The click counts only if the finger is lifted over the same
                            // collider.
                            if (IsTouched(touch.position)) OnClick();
                        }
                        _bPushed = false;

                    }
                    break;
                case TouchPhase.Canceled:
                    // The system took the touch: a drag goes back, and the press is released
                    // without a click.
                    if (fingerID == touch.fingerId) {
                        if (_isDragging) OnDropCancel();
                        OnUp();
                    }
                    break;
            }
        }
    }
    protected virtual void OnDown() {
        if (react) react.on = true;

        // A second press within 0.5 s of the first fires OnDblClick and clears the window, so a
        // third press starts a new one.
        if (Time.time < tDoubleClick) {
            tDoubleClick = 0;
            OnDblClick();
        } else {
            tDoubleClick = Time.time + 0.5f;
        }
    }
    protected virtual void OnUp() {
        if (react) react.on = false;

        _bPushed = false;
        fingerID = -1;
    }
    protected virtual void OnClick() {
        // The handler's answer picks the sound. No handler also gives the failure sound.
        csSimpleSpotSound.Create(handler && handler.OnClick(id, this) ? "Button" : "ButtonFail");
    }
    protected virtual void OnDblClick() { }

    protected virtual void OnMove(Vector2 posScreen) {
        Ray r = myCam.ScreenPointToRay(posScreen);
        // The object sits at the grab depth on the finger's ray, offset by pivot, so the grabbed
        // point stays under the finger.
        transform.position = r.GetPoint(normalDistance) + pivot;
    }
    protected virtual void OnDragStart(Vector2 posScreen) {
        positionB4Drag = transform.position;
        normalDistance = _normalDistance;

        Ray r = myCam.ScreenPointToRay(posScreen);
        // pivot is the offset from the grabbed point to the object's origin, which keeps the
        // object from snapping its origin to the finger.
        pivot = transform.position - r.GetPoint(normalDistance);

        _isDragging = true;
    }
    protected virtual void OnDragEnd(Vector2 posScreen) {
        OnMove(posScreen);
        // If blocking started mid-drag, the drop is cancelled rather than delivered.
        if (block) OnDropCancel();
        else OnDrop();
        _isDragging = false;
    }

    protected virtual void OnDrop() {
        csSimpleSpotSound.Create(handler && handler.OnDrop(id, this) ? "Button" : "ButtonFail");
    }
    protected virtual void OnDropCancel() {
        if (handler) {
            handler.OnDropCancel(id, this);
            csSimpleSpotSound.Create("ButtonFail");
        }
        _isDragging = false;
    }
}

/*
 * Turns Unity touches into press, drag and release calls on Multitouchable objects hit by rays
 * from this camera on its own layer. Each frame it registers new presses, reports brake-tutorial
 * miss-clicks, releases objects no touch still covers, and then handles moved fingers. Pressed
 * objects live in pressedObjectList as MultiTouch entries that pair the object with the finger
 * that first pressed it. Only Input.touches drive presses; the mouse counts only toward the
 * miss-click report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MultiTouchManager : MonoBehaviour {
    public static MultiTouchManager instance;
    [System.NonSerialized]
    public Camera interfaceCamera;
    [System.NonSerialized]
    public Vector3 leftTop, rightBottom, center;

    private ArrayList pressedObjectList = new ArrayList();
    private RaycastHit hit;

    /// <summary>
    /// One pressed object, the finger that pressed it, and the time the press began.
    /// </summary>
    class MultiTouch {
        public int fingerId;
        public Multitouchable touchObject;
        public System.DateTime timeTouch;

        public MultiTouch(int id, Multitouchable obj) {
            fingerId = id;
            touchObject = obj;
            timeTouch = System.DateTime.Now;
        }

        /// <summary>
        /// True once the press is over 200 ms old; OnTouchUp receives this as moved, so a 150 ms
        /// tap passes false and a 300 ms hold passes true.
        /// </summary>
        public bool Moved() {
            return (System.DateTime.Now - timeTouch).TotalMilliseconds > 200;
        }
    }

    private List<MultiTouch> tempObjectList = new List<MultiTouch>();

    /// <summary>
    /// Needs a Camera on the same object; the static instance is set here for other code.
    /// </summary>
    void Awake () {
        instance = this;
        interfaceCamera = GetComponent<Camera>();
        leftTop = interfaceCamera.ScreenToWorldPoint(Vector3.zero);
        rightBottom = interfaceCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // With corners at (-4,-3) and (4,3), center is (0,0,0); z is always 0.
        center = new Vector3((rightBottom.x + leftTop.x) / 2, (rightBottom.y + leftTop.y) / 2, 0);
    }

    void OnDestroy() {
        // Clearing the instance lets other code see that no manager is present.
        instance = null;
        Destroy(gameObject.GetComponent<Rigidbody>());
        Destroy(gameObject.GetComponent<Collider>());
        Destroy(gameObject);
        Destroy(this);
    }

    void Update () {
        // Without a camera, nothing is processed.
        if (!interfaceCamera) return;
		HandleNewTouches();
        ReportPotentialMissclick();
		HandleMissingObjects();
		HandleMovedTouches();
    }

    private void HandleNewTouches() {
        for (int i = 0; i < Input.touches.Length; i++) {
			Ray touchRay = interfaceCamera.ScreenPointToRay(Input.touches[i].position);
			// The raycast reaches 300 units and tests only this object's layer.
			if (Physics.Raycast(touchRay, out hit, 300f, 1 << gameObject.layer)) {
                bool newEntry = true;
                // Objects are matched by name, so a hit on an object sharing a pressed object's
                // name is not pressed again, even by another finger.
                for (int j = 0; j < pressedObjectList.Count; j++) {
                    MultiTouch mt = (MultiTouch)pressedObjectList[j];
					if (!mt.touchObject)
						continue;
                    if (mt.touchObject.name == hit.transform.gameObject.name)
                        newEntry = false;
                }
                if (newEntry) {
                    // Hit objects without a Multitouchable are ignored.
                    var touchObject = hit.collider.gameObject.GetComponent<Multitouchable>();
                    if (touchObject) {
                        touchObject.OnTouchDown(Input.touches[i].position);
                        pressedObjectList.Add(new MultiTouch(Input.touches[i].fingerId, touchObject));
                    }
                }
            }
        }
    }

    private void HandleMissingObjects() {
        tempObjectList.Clear();

        // An object is released once no current touch ray hits an object with its name, whichever
        // finger is on it; one that may move outside is kept while its own finger is down.
        for (int i = 0; i < pressedObjectList.Count; i++) {
            MultiTouch mt = (MultiTouch)pressedObjectList[i];
            if (mt == null || !mt.touchObject)
                continue;
            string mtName = mt.touchObject.name;
            bool found = false;
            for (int j = 0; j < Input.touches.Length; j++) {
                if (mt.touchObject.canMoveOutside && Input.touches[j].fingerId == mt.fingerId) {
                    found = true;
                    break;
                }
                Ray touchRay = interfaceCamera.ScreenPointToRay(Input.touches[j].position);
                if (Physics.Raycast(touchRay, out hit, 300f, 1 << gameObject.layer)) {
                    if (mtName == hit.transform.gameObject.name) {
                        found = true;
                        break;
                    }
                }
            }
            if (!found) {
                tempObjectList.Add(mt);
            }
        }

        // Removal and OnTouchUp happen after the scan, so the list is not changed while it is
        // being indexed.
        foreach (MultiTouch mt in tempObjectList) {
            pressedObjectList.Remove(mt);
            mt.touchObject.OnTouchUp(mt.Moved());
        }
    }

    private void HandleMovedTouches() {
        tempObjectList.Clear();

        for (int i = 0; i < pressedObjectList.Count; i++) {
            MultiTouch mt = (MultiTouch)pressedObjectList[i];
            if (mt == null || !mt.touchObject)
                continue;
            for (int j = 0; j < Input.touchCount; j++) {
                if (Input.touches[j].fingerId == mt.fingerId) {
                    // Only fingers in the Moved phase matter; a stationary finger keeps its press.
                    if (Input.touches[j].phase == TouchPhase.Moved) {
                        Ray touchRay = interfaceCamera.ScreenPointToRay(Input.touches[j].position);
                        // A move off every object on the layer releases the press unless
                        // canMoveOutside is set; a move onto another object on the layer still
                        // counts as a drag of this one.
                        if (!Physics.Raycast(touchRay, out hit, 300f, 1 << gameObject.layer) && !mt.touchObject.canMoveOutside) {
                            tempObjectList.Add(mt);
                        }
                        else {
                            mt.touchObject.OnTouchDrag(Input.touches[j].position);
                        }
                    }
                    // Stops at the first touch with this finger ID.
                    break;
                }
            }
        }

        foreach (MultiTouch mt in tempObjectList) {
            pressedObjectList.Remove(mt);
            mt.touchObject.OnTouchUp(mt.Moved());
        }
    }

    private void ReportPotentialMissclick() {
        // Does nothing where there is no game interface.
        if (GameInterface.instance && GameInterface.instance.tutorialController.brakeTutorialAnalytics)
        {
            // A miss-click is any new touch or left mouse press in a frame where neither brake
            // button is held, while the tutorial's brakeTutorialAnalytics flag is set.
            bool touche = Input.touches.Length > 0 && System.Array.FindIndex(Input.touches, x => x.phase == TouchPhase.Began) >= 0;
            bool mouse = Input.GetMouseButtonDown(0);

            GameInterface gameInterface = GameInterface.instance;
            if (gameInterface && gameInterface.brakeButton && gameInterface.bigBrakeButton && !gameInterface.brakeButton.isPressed && !gameInterface.bigBrakeButton.isPressed)
            {
                if (touche || mouse)
                    AnalyticsManager.AddMissClick();
            }
        }
    }

    //LOGGER
    private string GetTag() {
        return "[MultiTouchManager] ";
    }
}

/*
 * Lets the player drag a piece with one finger and turn it with a second finger, then hands it to
 * the board. StartDrag brings the piece to the top, records the finger offset and frees any cells
 * it held through GrigCell.Downs. Update moves or rotates the piece while touches last. When all
 * fingers lift, StopDrag snaps the angle to a multiple of 90 degrees and CheckPlace asks
 * GrigCell.Ups to take the child squares. A piece that does not fit is destroyed and the active
 * object is shown.
 */
using UnityEngine;

public class MoveCub : MonoBehaviour {
	Camera mainCamera;
    Vector2 mousePos;
    /// <summary>
    /// DragOffset is the distance from the touch to the piece at grab time, so the piece keeps its
    /// place under the finger instead of jumping to it.
    /// </summary>
    Vector3 touchPoint, DragOffset;

    /// <summary>
    /// Angle is the second finger's bearing around the piece when rotation began; StartAngle is the
    /// piece's z angle at that moment.
    /// </summary>
    float Angle;
    float StartAngle;

    /// <summary>
    /// Cells this piece occupies after a successful placement, or null; they are handed back to
    /// Downs on the next grab.
    /// </summary>
    GameObject[] CellLock;
    public bool isDrag;

    public GameObject active;
	// Use this for initialization
	void Start () {
        DragOffset = Vector3.zero;
        touchPoint = new Vector3();
		mainCamera = Camera.main;
        mousePos = new Vector2();
        // Starts true, so if no finger is down on the first frame, Update calls StopDrag at once
        // and the piece is tried against the board.
        isDrag = true;
	}


    public void StartDrag()
    {
        // The last sibling draws on top in a UI hierarchy, so the held piece stays above the
        // others.
        transform.SetSiblingIndex(transform.parent.childCount - 1);

        StartAngle = gameObject.transform.eulerAngles.z;
        mousePos.x = Input.GetTouch(0).position.x;
        mousePos.y = mainCamera.pixelHeight - (mainCamera.pixelHeight - Input.GetTouch(0).position.y);
        touchPoint = mainCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, DragCub.VecPos));
        DragOffset = mainCamera.ScreenToWorldPoint(new Vector3 (mousePos.x, mousePos.y, DragCub.VecPos)) - gameObject.transform.position;

        isDrag = true;

        // Frees the previous cells first, so the piece can be dropped back where it was.
        if (CellLock != null)
        {
            GrigCell.Downs(CellLock);
        }
    }


    public void StopDrag()
    {
        // A rotation still in progress is snapped to the nearest quarter turn: 100 degrees goes to
        // 90, and 320 goes to 0. eulerAngles.z lies in [0, 360), so the last branch catches every
        // remaining angle.
        if (rotate)
        {
            rotate = false;
            float Angle_z = gameObject.transform.eulerAngles.z;
            if (Angle_z >= 45 && Angle_z < 135)
            {
                LeanTween.rotate(gameObject, new Vector3(0, 0, 90), 0.1f);
                Sounds.PlaySoundObjectRotate();
            }
            else
                if (Angle_z >= 135 && Angle_z < 225)
                {
                    LeanTween.rotate(gameObject, new Vector3(0, 0, 180), 0.1f);
                    Sounds.PlaySoundObjectRotate();
                }
                else
                    if (Angle_z >= 225 && Angle_z < 315)
                    {
                        LeanTween.rotate(gameObject, new Vector3(0, 0, 270), 0.1f);
                        Sounds.PlaySoundObjectRotate();
                    }
                    else
                        if ((Angle_z >= 315 && Angle_z < 361) || (Angle_z >= 0 && Angle_z < 45))
                        {
                            LeanTween.rotate(gameObject, new Vector3(0, 0, 0), 0.1f);
                            Sounds.PlaySoundObjectRotate();
                        }
        }


        CheckPlace();
    }

    void CheckPlace()
    {
        // Acts only once every finger is up; the call from Update always passes this check, since
        // it runs at zero touches.
        if (Input.touchCount > 0) return;
        int i = 0;
        GameObject[] Child_Cub = new GameObject[transform.childCount];
        foreach (Transform child in transform)
        {
            Child_Cub[i] = child.gameObject;
            i++;
        }
        // Ups both checks and commits: on success the squares are already snapped onto cells and
        // CellLock holds those cells.
        CellLock = GrigCell.Ups(Child_Cub);
        if (CellLock == null)
        {
            active.SetActive(true);
            Destroy(gameObject);
        }
        // Played whether the piece was placed or removed.
        Sounds.PlaySoundObjectComplite();
    }
    bool rotate;
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0 && isDrag)
        {
            // A second finger switches to rotation. On its first frame the reference bearing and
            // starting angle are taken.
            if (Input.touchCount > 1)
            {
                if (!rotate)
                {
                    rotate = true;
                    mousePos.x = Input.GetTouch(1).position.x;
                    mousePos.y = mainCamera.pixelHeight - (mainCamera.pixelHeight - Input.GetTouch(1).position.y);
                    touchPoint = mainCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, DragCub.VecPos));

                    StartAngle = gameObject.transform.eulerAngles.z;

                    // A points along -x and B points from the finger to the piece, so
                    // Vector3.Angle (0 to 180) gives the finger's bearing from +x, and a finger
                    // below the piece maps to 360 minus that. Example: a finger right of the piece
                    // reads 0, above 90, left 180 and below 270.
                    Vector3 A = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0) - new Vector3(gameObject.transform.position.x + 5, gameObject.transform.position.y, 0);
                    Vector3 B = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0) - new Vector3(touchPoint.x, touchPoint.y, 0);

                    Angle = Vector3.Angle(A, B);
                    if (touchPoint.y < gameObject.transform.position.y)
                    {
                        Angle = 360 - Vector3.Angle(A, B);
                    }
                }

                mousePos.x = Input.GetTouch(1).position.x;
                mousePos.y = mainCamera.pixelHeight - (mainCamera.pixelHeight - Input.GetTouch(1).position.y);
                touchPoint = mainCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, DragCub.VecPos));

                Vector3 A1 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0) - new Vector3(gameObject.transform.position.x + 5, gameObject.transform.position.y, 0);
                Vector3 B1 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0) - new Vector3(touchPoint.x, touchPoint.y, 0);

                float Angle1 = Vector3.Angle(A1, B1);
                if (touchPoint.y < gameObject.transform.position.y)
                {
                    Angle1 = 360 - Vector3.Angle(A1, B1);
                }

                // The piece turns by the change in bearing: a finger moving from right (0) to
                // above (90) adds 90 to StartAngle, a counter-clockwise quarter turn.
                gameObject.transform.eulerAngles = new Vector3(0, 0, StartAngle + (Angle1 - Angle));
            }
            else
                if (Input.touchCount == 1)
                {
                    // Lifting the second finger snaps the angle as StopDrag does, then dragging
                    // resumes.
                    if (rotate) {
                        rotate = false;
                        float Angle_z = gameObject.transform.eulerAngles.z;
                        if (Angle_z >= 45 && Angle_z < 135)
                        {
                            LeanTween.rotate(gameObject, new Vector3(0, 0, 90), 0.1f);
                            Sounds.PlaySoundObjectRotate();
                        }
                        else
                            if (Angle_z >= 135 && Angle_z < 225)
                            {
                                LeanTween.rotate(gameObject, new Vector3(0, 0, 180), 0.1f);
                                Sounds.PlaySoundObjectRotate();
                            }
                            else
                                if (Angle_z >= 225 && Angle_z < 315)
                                {
                                    LeanTween.rotate(gameObject, new Vector3(0, 0, 270), 0.1f);
                                    Sounds.PlaySoundObjectRotate();
                                }
                                else
                                    if ((Angle_z >= 315 && Angle_z < 361) || (Angle_z >= 0 && Angle_z < 45))
                                    {
                                        LeanTween.rotate(gameObject, new Vector3(0, 0, 0), 0.1f);
                                        Sounds.PlaySoundObjectRotate();
                                    }
                    }
                    mousePos.x = Input.GetTouch(0).position.x;
                    mousePos.y = mainCamera.pixelHeight - (mainCamera.pixelHeight - Input.GetTouch(0).position.y);
                    touchPoint = mainCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, DragCub.VecPos));
                    // Keeps the offset taken in StartDrag and sets z to DragCub.VecPos.
                    transform.position = new Vector3(touchPoint.x - DragOffset.x, touchPoint.y - DragOffset.y, DragCub.VecPos);
                }
        }
        else if(Input.touchCount == 0 && isDrag)
        {
            // Clearing isDrag first makes this branch run only once per drag.
            isDrag = false;
            StopDrag();
        }
	}
}

/*
 * Makes each puzzle piece draggable, rotatable by tapping and snapped home when close, with
 * counts, camera and screen bounds kept in static fields shared by all pieces. InitAtStart
 * subscribes OnGameStarted to SpriteGenerator.GameStarted, which sets the target count and resets
 * the counters. Init and the pointer handlers read the camera and bounds stored by
 * CalculateBoundries, so it has to run first. A snap runs MoveInPlace, which counts the piece,
 * raises OnPieceInPlace and raises OnPuzzleDone once the count reaches the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragScript : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public Vector2 targetPos;
    /// <summary>
    /// Quarter turns about z; index 0 is the only unrotated one and so the only one that passes the
    /// snap checks.
    /// </summary>
    static readonly Vector3[] rotations = { new Vector3(0, 0, 0), new Vector3(0, 0, 90), new Vector3(0, 0, 180), new Vector3(0, 0, 270) };

    int myRotation;
    public MeshFilter mFilter;

    //static values
    static Vector2 botLeft;
    static Vector2 topRight;
    static bool calculatedBoundaries = false;
    static Camera cam;
    static Vector3 zOffset;

    #region animVariables

    public delegate void AnswerCallback(Vector2 pos);
    public static event AnswerCallback OnPieceInPlace;
    public static event System.Action OnPuzzleDone;

    static float animLenght = 0.5f;
    static Vector3 upScale = new Vector3(1.25f, 1.25f, 1.25f);

    #endregion

    #region counting

    static int noOfPieces;
    static int piecesInPlace;

    #endregion

    public static DragScript selectedPiece;
    static int order;

    /// <summary>
    /// Drops by 0.001 per touch so the last touched piece is drawn in front.
    /// </summary>
    static float lastZ;

    static int counterToChceckForVideo =0;

    static float topY;
    static float botY;
    static float Y;

    Vector3 startPos;

    static bool wasDrag;

    static float timer;

    static WaitForEndOfFrame oneFrame;

    static System.Action h;

    public static void InitAtStart()
    {
        SpriteGenerator.GameStarted += OnGameStarted;
    }

    public void Init()
    {
        // The position at Init time becomes the solved position before the piece is scattered.
        targetPos = transform.position;

        //generate random rotation
        myRotation = Random.Range(0, rotations.Length);

        // myRotation is drawn from 0 to 3 because Random.Range's int upper bound is exclusive;
        // without rotation the piece stays unrotated.
        if (SpriteGenerator.useRotation)
            transform.eulerAngles = rotations[myRotation];
        else
            transform.eulerAngles = Vector3.zero;

        //set random pos
        if (Random.Range(0, 2) == 0)
            Y = botY;
        else
            Y = topY;

        // x stays one unit inside the screen edges found by CalculateBoundries, y is the top or
        // bottom row, and z is reset to 0.
        transform.position = new Vector3(Random.Range(botLeft.x + 1, topRight.x - 1), Y);

    }

    public void CheckIfInPlace()
    {
        // Snaps without animation and counts the piece, but neither raises OnPieceInPlace nor
        // checks for completion.
        if (transform.eulerAngles == Vector3.zero)
            if (Vector2.Distance(transform.position, targetPos) < 0.1f)
            {
                transform.position = targetPos;
                GetComponent<BoxCollider2D>().enabled = false;
                piecesInPlace++;
            }
    }

    public void OnPointerDown(PointerEventData ptd)
    {
        lastZ -= 0.001f;
        transform.position = new Vector3(transform.position.x, transform.position.y, lastZ);

        // The pointer's world z cancels against the one in OnDrag, and zOffset is subtracted here
        // and added back there. Dragging therefore moves the piece in x and y by the pointer's
        // movement while it keeps the z set above.
        startPos = transform.position - cam.ScreenToWorldPoint(ptd.position)-zOffset;
        AudioManager.Instance.PlayBeginDragSound();

        wasDrag = false;
    }

    public void OnDrag(PointerEventData ptd)
    {
        wasDrag = true;

         transform.position = cam.ScreenToWorldPoint(ptd.position)+zOffset + startPos;
    }

    public void OnPointerUp(PointerEventData ptd)
    {
        AudioManager.Instance.PlayEndDragSound();

        // Every release is counted, drags included, because this runs before the wasDrag check;
        // each tenth release across all pieces resets the counter.
        counterToChceckForVideo++;
        if(counterToChceckForVideo >= 10)
        {
            counterToChceckForVideo = 0;
            SpriteGenerator.IsThereVideo();
            SpriteGenerator.Instance.ActivateGetGemsButtons();
        }

        

        // After a drag the snap check is left to OnEndDrag; a plain tap rotates the piece a
        // quarter turn, wrapping from index 3 to 0.
        if (wasDrag)
            return;

        if (SpriteGenerator.useRotation)
        {
            myRotation++;
            if (myRotation == rotations.Length)
                myRotation = 0;

            transform.eulerAngles = rotations[myRotation];
        }

        if (transform.eulerAngles == Vector3.zero)
            if (Vector2.Distance(transform.position, targetPos) < 0.2f)
            {
                StartCoroutine(MoveInPlace());
                // Disabling the collider stops the piece catching pointer raycasts, so it cannot
                // start a second MoveInPlace and be counted twice.
                GetComponent<BoxCollider2D>().enabled = false;
            }
    }

    public void OnEndDrag(PointerEventData ptd)
    {
        AudioManager.Instance.PlayEndDragSound();
        
        if (transform.eulerAngles == Vector3.zero)
            if (Vector2.Distance(transform.position, targetPos) < 0.2f)
            {
                StartCoroutine(MoveInPlace());
                GetComponent<BoxCollider2D>().enabled = false;
            }
    }

    public static void CalculateBoundries()
    {
        zOffset = new Vector3(0, 0, 10f);

        cam = Camera.main;

        topY = SpriteGenerator.Instance.topY.position.y;
        botY = SpriteGenerator.Instance.botY.position.y;

        botLeft = cam.ScreenToWorldPoint(Vector2.zero);
        topRight = cam.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));


    }

    #region puzzle requirments

    static void OnGameStarted()
    {
        // With dificult 4, the puzzle has 16 pieces.
        noOfPieces = SpriteGenerator.dificult * SpriteGenerator.dificult;
        piecesInPlace = 0;

        counterToChceckForVideo = 0;
        lastZ = 0f;

        oneFrame = new WaitForEndOfFrame();
    }


    static void CheckIfPuzzleDone()
    {

        if (piecesInPlace == noOfPieces)
        {
            Debug.Log("puzzle done");

            if (OnPuzzleDone != null)
                OnPuzzleDone();

        }

    }

    IEnumerator MoveInPlace()
    {

        timer = 0;

        // Over 0.5 s, position moves at most 1 unit per frame. Scale grows at 2 per second,
        // reaching 1.25 after about 0.125 s, and shrinks back toward 1 once 0.25 s have passed.
        while (timer < animLenght)
        {
            timer += Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1);

            if (timer < 0.25f)
                transform.localScale = Vector3.MoveTowards(transform.localScale, upScale, 2 * Time.deltaTime);
            else
                transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, 2 * Time.deltaTime);

            yield return oneFrame;
        }

        // Exact values are forced afterwards, since the last frame may stop short of the target.
        transform.position = targetPos;
        transform.localScale = Vector3.one;

        // Counted only after the animation, so CheckIfPuzzleDone sees this piece; when
        // piecesInPlace equals noOfPieces, OnPuzzleDone fires.
        piecesInPlace++;

        if (OnPieceInPlace != null)
            OnPieceInPlace(transform.position);

        CheckIfPuzzleDone();

    }

    #endregion

}

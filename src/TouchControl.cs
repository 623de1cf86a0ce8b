/*
 * Turns mouse or touch swipes into one-tile moves for the player on a grid of cubes. Update
 * measures the drag from press to current position. Past SWIPE_TRESHHOLD, it rotates the drag 45
 * degrees, except in InvadersMode, and maps it to one of four grid directions for Move. Move
 * raycasts for ground and obstacles, steps the parent transform, counts the move and turns touch
 * off. Touch stays off until CheckField, run through TrampolinFinished, or another public enable
 * method turns it back on. CheckField looks below the player and activates the cube there, handles
 * falling into the void, and sets lastCube for delayed deactivation. Trampoline jumps are queued
 * by triggerTrampolinJump and run on the next Update.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Grid coordinate holder; prev lets tiles be chained back to a predecessor tile.
/// </summary>
public class Tile
{
    public int x;
    public int y;
    public Tile prev;
    public Vector2 vec2Pos;

    public Tile(int Px, int Py)
    {
        x = Px;
        y = Py;
        // vec2Pos is set from x and y once here and is not updated if they change.
        vec2Pos = new Vector2(x, y);
    }
}

/// <summary>
/// Handles swipe input, grid movement and landing checks for the player object. The player's world
/// position is kept on the parent transform, which Move, TrampolinJump and the rotation code
/// change.
/// </summary>
public class TouchControl : MonoBehaviour {

    /// <summary>
    /// Overwritten in Start, so any Inspector value is replaced at runtime.
    /// </summary>
    public float SWIPE_TRESHHOLD = 100f;
    public bool PlayIntro = true;
    public bool InvadersMode = false;
    
    private Vector3 mouseStart;
    private bool touchEnabled = false;
    private bool touchStartDetected = false;
    /// <summary>
    /// Holds the parent position from the frame before a move. CheckField passes it to
    /// Cube.activate as the place the player came from.
    /// </summary>
    private Vector3 lastPosition;
    /// <summary>
    /// Set by triggerTrampolinJump and consumed at the start of the next Update.
    /// </summary>
    private bool activateTrampolinJump = false;
    private Vector3 trampolinJumpTarget;
    
    /// <summary>
    /// The object found under the player by CheckField's last hit. It is deactivated 0.25 seconds
    /// after the player leaves it.
    /// </summary>
    private GameObject lastCube;    
    /// <summary>
    /// Counts only successful moves; refused steps are not counted.
    /// </summary>
    private int movesDone = 0;
    private bool blocked = false;

    void Start()
    {
        //sprungerkennung auf gesamte höhe
        if (Screen.dpi == 0)
        {
            // Without a reported DPI, the threshold is 9% of screen width, for example about 97
            // pixels on a 1080-pixel-wide screen.
            SWIPE_TRESHHOLD = Screen.width * 0.09f;
        }else
        {
            // The width cancels out: (dpi / (4·width))·width equals dpi/4. At 400 DPI that is 100
            // pixels, a quarter inch of drag.
            float percent = Screen.dpi / (4 * Screen.width);
            SWIPE_TRESHHOLD = (percent * Screen.width);
        }

        if(PlayIntro)
        {
            gameObject.GetComponent<Animator>().SetBool("Intro", true);
            // The Intro flag is cleared 0.2 seconds later by ResetAnimation, which leaves it on
            // only long enough to start the transition.
            Invoke("ResetAnimation", 0.2f);
        }
    }

	// Update is called once per frame
	void Update () {


        // Runs before the blocked check, so a queued trampoline jump still fires while input is
        // blocked.
        if (activateTrampolinJump)
        {
            TrampolinJump(trampolinJumpTarget);
            activateTrampolinJump = false;
            return;
        }

        if (blocked)
            return;
        

        if (Input.GetMouseButtonDown(0))
        {
            //Store mouse position when starting click
            mouseStart = Input.mousePosition;
            touchStartDetected = true;
        }
        
        
        // While the button is held, this runs every frame. After one move, touchEnabled is false,
        // so no second move follows until touch is enabled again. mouseStart is not reset, so a
        // drag still past the threshold at that point moves again from the same start.
        if (Input.GetMouseButton(0) && touchStartDetected && touchEnabled)
        {
            // Saved on every held frame before any move, so it holds the position from before this
            // move.
            lastPosition = transform.parent.position;
            
            //calculate touch size
            
            Vector2 touchDir = Input.mousePosition - mouseStart;
            float swipeStrength = touchDir.magnitude;

            //check if touch was long enough
            if (swipeStrength > SWIPE_TRESHHOLD)
            {
                //move in touchDirection 

                Vector2 touchDirNorm = touchDir.normalized;

                //rotate to input (for better vision field using the game)
                if(!InvadersMode)
                    touchDirNorm = Quaternion.Euler(0, 0, 45) * touchDirNorm;
                
                //up
                if (touchDirNorm.y < 0)
                {
                    //middle
                    if (touchDirNorm.x > -0.6f && touchDirNorm.x < 0.4f)
                    {
                        // Example: a screen swipe to the right, (1,0), becomes (0.707,0.707) after
                        // the 45-degree rotation. It takes the y≥0 branch with x≥0.4 and gives
                        // Move(1,0).
                        transform.parent.rotation = Quaternion.AngleAxis(270, Vector3.up);                        
                        Move(new Vector2(0, -1));
                    }//left
                    else if (touchDirNorm.x <= -0.4f)
                    {                        
                        transform.parent.rotation = Quaternion.AngleAxis(0, Vector3.up);                        
                        Move(new Vector2(-1, 0));
                    }//right
                    else if (touchDirNorm.x >= 0.4f)
                    {                        
                        transform.parent.rotation = Quaternion.AngleAxis(180, Vector3.up);                        
                        Move(new Vector2(1, 0));
                    }
                }//down
                else if (touchDirNorm.y >= 0)
                {
                    //middle
                    if (touchDirNorm.x > -0.6f && touchDirNorm.x < 0.4f)
                    {
                        transform.parent.rotation = Quaternion.AngleAxis(90, Vector3.up);                        
                        Move(new Vector2(0, 1));
                    }//left
                    else if (touchDirNorm.x <= -0.6f)
                    {
                        transform.parent.rotation = Quaternion.AngleAxis(0, Vector3.up);                        
                        Move(new Vector2(-1, 0));
                    }//right
                    else if (touchDirNorm.x >= 0.4f)
                    {
                        transform.parent.rotation = Quaternion.AngleAxis(180, Vector3.up);                        
                        Move(new Vector2(1, 0));
                    }
                }
            }
        }

        //Reset touch detection on release
        if (Input.GetMouseButtonUp(0))
        {
            touchStartDetected = false;
        }
    }

    public void SetBlocked(bool val)
    {
        blocked = val;
    }

    /// <summary>
    /// Two raycasts decide the step. The first needs ground one unit down from the target tile;
    /// without it the step is refused with the PreventFalling animation. The second needs no
    /// collider within one unit in the move direction; otherwise the step is refused with the
    /// TriggerJump animation. Neither refusal re-enables touch; an outside call must do that.
    /// </summary>
    public void Move(Vector2 dir)
    {
        SetTouchEnabled(false);
                
        // Checked before the obstacle ray, so a missing floor wins over a blocking object.
        if(!checkTargetFieldBefore(dir))
        {
            gameObject.GetComponent<Animator>().SetBool("PreventFalling", true);
            Invoke("ResetNotWalkableAnimation", 0.2f);
            return;
        }

        // The horizontal ray starts at this object's position and runs one unit in the move
        // direction; any collider outside layer 9 blocks the step.
        bool targetFieldWalkable = checkTargetField(dir);
        if (targetFieldWalkable)
        {   
            // An undo step is opened before the position changes, only when an UndoManager exists.
            if (UndoManager.Get() != null)
            {
                UndoManager.Get().NewUndoStep();
            }

            //move player in target
            Vector3 targetPos = transform.parent.position;
            // The 2D direction maps x to world x and y to world z, so (0,1) moves one unit along
            // +z.
            targetPos.x += dir.x;
            targetPos.z += dir.y;
            transform.parent.position = targetPos;

            //animate
            gameObject.GetComponent<Animator>().SetBool("RotateX", true);
            // RotateX is cleared after 0.2 seconds by ResetAnimation.
            Invoke("ResetAnimation", 0.2f);

            //up step count
            movesDone++;
            // The step counter is optional and may be absent from the scene.
            if (StepCounter.instance != null)
            {
                StepCounter.instance.UpdateText(movesDone);
            }

            // Permadeath moves are reported to PermaDeathManager and MenuControl, but not in
            // StartScene.
            if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
            {
                if (!SceneManager.GetActiveScene().name.Equals("StartScene"))
                {
                    PermaDeathManager.Get().MoveDone();
                    MenuControl.instance.MoveDone();
                }
            }

            //deactivate cube
            DeactivateCube(lastCube);            
        }else
        {   //stop and jump
            // The jump animation plays when something blocks the way; the position does not
            // change.
            gameObject.GetComponent<Animator>().SetBool("TriggerJump", true);
            Invoke("ResetNotWalkableAnimation", 0.2f);            
        }
    }

    /// <summary>
    /// Moves the parent to the target at once, then picks an animation and sound by what lies under
    /// the target. A RegularField gives a short jump, a Trampolin a chained jump, any other
    /// collider a special landing, and no ground within one unit the death jump.
    /// </summary>
    public void TrampolinJump(Vector3 targetField)
    {
        SetTouchEnabled(false);

        //set target at beginning of jump
        transform.parent.position = targetField;

        // All layers except layer 9; the same mask is used by every raycast in this class.
        int layerMask = ~(1<<9);        
        RaycastHit hit;
        if (Physics.Raycast(targetField, Vector3.down, out hit, 1, layerMask))
        {
            GameObject other = hit.collider.gameObject;

            if (other.tag == "RegularField")
            {   
                gameObject.GetComponent<Animator>().SetBool("TrampolinJump", true);
                MusicManagerControl.Get().PlayTrampolinShort();
            }else if (other.tag == "Trampolin")
            {               
                gameObject.GetComponent <Animator>().SetBool("TrampolinJumpToTrampolin", true);
                MusicManagerControl.Get().PlayTrampolin();

            }else {
                //trampolin to holes or enemies 
                gameObject.GetComponent<Animator>().SetBool("TrampolinJumpToSpecial", true);
                MusicManagerControl.Get().PlayTrampolin();
            }
        }else
        {   //trampolin to abyss
            gameObject.GetComponent<Animator>().SetBool("TrampolinJumpToDeath", true);
            MusicManagerControl.Get().PlayTrampolinShort();
        }

        // The cube jumped from is deactivated after the usual 0.25-second delay.
        DeactivateCube(lastCube);

        Invoke("ResetAnimation", 0.2f);
    }
 
    /// <summary>
    /// Clears the move, trampoline and intro flags. TrampolinJumpToDeath, TriggerJump and
    /// PreventFalling are not cleared here.
    /// </summary>
    public void ResetAnimation()
    {
        gameObject.GetComponent<Animator>().SetBool("RotateX", false);
        gameObject.GetComponent<Animator>().SetBool("RotateX_2", false);
        gameObject.GetComponent<Animator>().SetBool("TrampolinJump", false);
        gameObject.GetComponent<Animator>().SetBool("TrampolinJumpToSpecial", false);
        gameObject.GetComponent<Animator>().SetBool("TrampolinJumpToTrampolin", false);
        gameObject.GetComponent<Animator>().SetBool("Intro", false);
    }

    /// <summary>
    /// Clears only the two refusal flags set by Move.
    /// </summary>
    public void ResetNotWalkableAnimation()
    {
        gameObject.GetComponent<Animator>().SetBool("TriggerJump", false);
        gameObject.GetComponent<Animator>().SetBool("PreventFalling", false);
    }

    public void SetTouchEnabled(bool val)
    {
        touchEnabled = val;
    }

    /// <summary>
    /// True means the way is free: no collider within one unit in the move direction.
    /// </summary>
    private bool checkTargetField(Vector2 dir)
    {
        int layerMask = ~(1 << 9);                
        RaycastHit hit;
        if (Physics.Raycast(transform.position, new Vector3(dir.x, 0, dir.y), out hit, 1, layerMask))
        {
            return false;
        }

        return true;        
    }

    /// <summary>
    /// True means a floor exists. The ray starts at the target tile's position and looks down one
    /// unit.
    /// </summary>
    private bool checkTargetFieldBefore(Vector2 dir)
    {
        int layerMask = ~(1 << 9);
        RaycastHit hit;
        if (Physics.Raycast(transform.position + new Vector3(dir.x, 0, dir.y), Vector3.down, out hit, 1, layerMask))
        {            
            return true;
        }

        return false;
    }

    /// <summary>
    /// After a landing, decides whether touch comes back on. With no collider within 2.75 units
    /// below, the player is falling. In permadeath the run goes back to start; otherwise the rating
    /// scene is offered once, or the level restarts. With a hit, the object below is activated by
    /// type, and its result may keep touch off.
    /// </summary>
    private void CheckField()
    {    
        bool touchEnable = true;

        int layerMask = ~(1 << 9);
        RaycastHit hit;
        // 2.75 units reaches farther than the one-unit checks in Move.
        if (!Physics.Raycast(transform.position, Vector3.down, out hit, 2.75f, layerMask))
        {
            // In permadeath a fall goes to MenuControl.FailedBackToStart, never to a restart or
            // the rating scene.
            if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
            {
                if(MenuControl.instance != null)
                {
                    MenuControl.instance.FailedBackToStart();
                }
            }
            else
            {
                //check if level could be rated
                bool rateable = Game.Get().GetBoolForKey(Game.SHOW_RATE_SCENE, true);
               
                // SHOW_RATE_SCENE defaults to true, so the first fall in a level outside
                // permadeath offers the rating scene.
                if (rateable)
                {
                    //block showing RateScene            
                    if (MenuControl.instance != null)
                    {
                        // The flag is cleared, pushed to the cloud and flushed before the scene
                        // loads, so the rating scene is offered only once.
                        Game.Get().SetBoolForKey(Game.SHOW_RATE_SCENE, false);
                        Game.Get().PushToCloud(Game.SHOW_RATE_SCENE, false);
                        Game.Get().flush();
                        //load new scene for rating
                        MenuControl.instance.LoadRatingScene();                        
                    }
                    else
                    {   //or restart if rating is in lib
                        // Without a MenuControl the flag stays set, and the rating scene can still
                        // be offered on a later fall.
                        restartScene();
                    }
                }
                else {
                    //no rating, so bang with head against the wall
                    restartScene();
                }
            }
        }
        else
        {   
            //zuerst bordmechaniken checken, insbesondere durchlauf der schaltereinheiten

            //eigene position ignorieren
            if (hit.collider.gameObject != gameObject)
            {
                // The hit is ignored when it is this object's own collider, but lastCube is still
                // set to it below.
                if (hit.collider.gameObject.GetComponent<Cube>() != null)
                {   //activate next cube & check if target field is walkable
                    // The cube's activate result decides whether touch comes back on; it receives
                    // the player and the position before the move.
                    touchEnable = hit.collider.gameObject.GetComponent<Cube>().activate(
                       this.gameObject, lastPosition);
                }
                else if(hit.collider.gameObject.tag == "ShareCube")
                {
                    // Activating a ShareCube leaves touch enabled.
                    hit.collider.gameObject.GetComponent<ShareCubeControl>().activate();
                }
                else if(hit.collider.gameObject.tag == "GateCube")
                {
                    // The gate's result controls touch, and its Animator flag is set whatever that
                    // result is.
                    touchEnable = hit.collider.gameObject.GetComponent<Gate02Control>().activate();
                    hit.collider.gameObject.GetComponent<Animator>().SetBool("Activate", true);
                }
            }

            lastCube = hit.collider.gameObject;
        }

        // Touch is also enabled after a fall, since touchEnable stays true on that path.
        SetTouchEnabled(touchEnable);        
        // Saved after the check, so the next landing sees this tile as the previous position.
        lastPosition = transform.parent.position;
    }

    private void restartScene()
    {
        if(MenuControl.instance != null) { 
            MenuControl.instance.levelRestart();
        }
    }

    /// <summary>
    /// Updates only lastPosition; touchEnabled is left unchanged.
    /// </summary>
    public void EnableTouch()
    {
        lastPosition = transform.parent.position;
    }

    public void EnableTouchAfterIntro()
    {
        SetTouchEnabled(true);
    }

    public void TrampolinFinished()
    {
        CheckField();
    }

    /// <summary>
    /// Turns input back on without CheckField's landing logic.
    /// </summary>
    public void EnableTouchWithoutCheck()
    {
        SetTouchEnabled(true);        
        lastPosition = transform.parent.position;
    }

    /// <summary>
    /// Only records the target; Update performs the jump on its next frame.
    /// </summary>
    public void triggerTrampolinJump(Vector3 target)
    {
        trampolinJumpTarget = target;
        activateTrampolinJump = true;        
    }

    private void DeactivateCube(GameObject cube)
    {
        StartCoroutine(DeactivateCubeDelayed(cube, 0.25f));
    }

    /// <summary>
    /// The cube is checked again after the wait, because it may have been destroyed or may have no
    /// Cube component. Objects without Cube, such as ShareCube or GateCube, are left alone.
    /// </summary>
    IEnumerator DeactivateCubeDelayed(GameObject cube, float delay)
    {
        yield return new WaitForSeconds(delay);
        if(cube != null && cube.GetComponent<Cube>() != null)
            cube.GetComponent<Cube>().deactivate();
    }
          

    public int getMovesDone()
    {
        return movesDone;
    }
}    

/*
 * Adapts a WaypointsMover to tk2d sprites. The base mover calls these overrides for draw order,
 * per-waypoint delay, frame syncing and heading. Each override acts on this object's own sprite
 * and animator, or on every child when GruopMove is set. Headings map to eight directional clips,
 * preferring a PATROL clip and falling back to WALK.
 */
using UnityEngine;
using Assets.Plugins.Smart2DWaypoints.Scripts;

public class PersonMover : WaypointsMover 
{
    private MgrTroops.JOB job;
	
    /// <summary>
    /// When true, every override works on child sprites or animators instead of this object's own.
    /// </summary>
    public bool GruopMove;
    
    /// <summary>
    /// When set, the walk clip that SetRotationAngle plays is forced to 15 fps.
    /// </summary>
    [HideInInspector]
    public bool bMoveSpeedChange = false;

    /// <summary>
    /// A one-shot delay: GetDelayEach hands it out once and then clears it.
    /// </summary>
    public float onceDelay;

    public tk2dSpriteAnimator ghosFrame;
    
	
    /// <summary>
    /// Forces walk clips instead of patrol clips.
    /// </summary>
    public bool walkFlag;
    
    public MgrTroops.JOB JOB
    {
        get { return job; }
        set { job = value; }
    }
	
    protected override void UpdateSorting(int sort)
	{
		if(GruopMove == false)
        {
            gameObject.GetComponent<tk2dSprite>().SortingOrder = sort;
        }
        else
        {
            // Includes inactive children, so hidden members also get the order.
            tk2dSprite[] childSprites = gameObject.GetComponentsInChildren<tk2dSprite>(true);
            for(int i=0; i<childSprites.Length; i++)
            {
                childSprites[i].SortingOrder = sort;
            }
        }
	}
    /// <summary>
    /// Returns the pending delay and clears it, so the delay applies to one waypoint only and later
    /// calls return 0.
    /// </summary>
    protected override float GetDelayEach()
    {
        float val = onceDelay;
        onceDelay = 0.0f;
        return val;
    }
    /// <summary>
    /// True when no delay is pending.
    /// </summary>
    protected override bool DelayEachCheck()
    {
        return (onceDelay == 0.0f);
    }
    

    /// <summary>
    /// Copies ghosFrame's current frame onto this animator, or in group mode onto each child
    /// animator. Unlike UpdateSorting, this search leaves out inactive children.
    /// </summary>
    protected override void UpdateGhostFrame()
    {
        if(ghosFrame != null)
        {
            if (GruopMove == false)
            {
                tk2dSpriteAnimator baseAnim = gameObject.GetComponent<tk2dSpriteAnimator>();
                baseAnim.SetFrame(ghosFrame.CurrentFrame);
            }
            else
            {
                tk2dSpriteAnimator[] childAnims = gameObject.GetComponentsInChildren<tk2dSpriteAnimator>();
                foreach( tk2dSpriteAnimator iter in childAnims)
                {
                    iter.SetFrame(ghosFrame.CurrentFrame);
                }
            }
        }   
    }
    /// <summary>
    /// Picks clips from the heading angle in degrees, using the same eight 45-degree bands as
    /// MgrTroops.CalcMoveDir. A negative angle is shifted by 360 first, so -90 becomes 270 and
    /// plays the FF clips.
    /// </summary>
    protected override void SetRotationAngle(float angle)
    {
        if (angle < 0.0f)
        {
            angle += 360.0f;
        }
        string clipName = string.Empty;
        string walkClip = string.Empty;
        if (angle >= 0 && angle <= 23)
        {
            clipName = "PATROL_RR";
            walkClip = "WALK_RR";
        }
        else if (angle >= 23 && angle <= 68)
        {
            clipName =  "PATROL_BR";
            walkClip = "WALK_BR";
        }
        else if (angle >= 68 && angle <= 113)
        {
            clipName = "PATROL_BB";
            walkClip = "WALK_BB";
        }
        else if (angle >= 113 && angle <= 158)
        {
            clipName = "PATROL_BL";
            walkClip = "WALK_BL";
        }
        else if (angle >= 158 && angle <= 203)
        {
            clipName = "PATROL_LL";
            walkClip = "WALK_LL";
        }
        else if (angle >= 203 && angle <= 248)
        {
            clipName = "PATROL_FL";
            walkClip = "WALK_FL";
        }
        else if (angle >= 248 && angle <= 293)
        {
            clipName = "PATROL_FF";
            walkClip = "WALK_FF";
        }
        else if (angle >= 293 && angle <= 338)
        {
            clipName = "PATROL_FR";
            walkClip = "WALK_FR";
        }
        else if (angle >= 338)
        {
            clipName = "PATROL_RR";
            walkClip = "WALK_RR";
        }
        if (GruopMove == false)
        {
            tk2dSpriteAnimator anim = gameObject.GetComponent<tk2dSpriteAnimator>();
            // With walkFlag set, the 15 fps override applies only if the walk clip exists. In the
            // fallback path below it is applied even when neither clip exists.
            if(walkFlag == true)
            {
                tk2dSpriteAnimationClip clip2 = anim.GetClipByName(walkClip);
                if(clip2 != null)
                {
                    anim.Play(walkClip);
                    if (bMoveSpeedChange == true)
                    {
                        anim.ClipFps = 15.0f;
                    }
                }
            }
            else
            {
                tk2dSpriteAnimationClip clip = anim.GetClipByName(clipName);
                if (clip == null)
                {
                    tk2dSpriteAnimationClip clip2 = anim.GetClipByName(walkClip);
                    if (clip2 == null)
                    { }
                    else
                    {
                        anim.Play(walkClip);
                    }
                    if (bMoveSpeedChange == true)
                    {
                        anim.ClipFps = 15.0f;
                    }
                }
                else
                {
                    anim.Play(clipName);
                }
            }
        }
        else
        {
            tk2dSpriteAnimator[] animators = gameObject.GetComponentsInChildren<tk2dSpriteAnimator>(true);
            for (int i = 0; i < animators.Length; i++)
            {
                // In group mode walkFlag skips the patrol lookup, so each child goes straight to
                // its walk clip.
                tk2dSpriteAnimationClip clip = walkFlag ? null : animators[i].GetClipByName(clipName);
                if (clip == null)
                {
                    tk2dSpriteAnimationClip clip2 = animators[i].GetClipByName(walkClip);
                    if (clip2 == null)
                    { }
                    else
                    {
                        animators[i].Play(walkClip);
                    }
                    if (bMoveSpeedChange == true)
                    {
                        animators[i].ClipFps = 15.0f;
                    }
                }
                else
                {
                    animators[i].Play(clipName);
                }
            }
        }
    }
}

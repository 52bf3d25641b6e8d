/*
 * Drives one troop sprite's tk2d animations and its move-then-attack sequence. Move and SetDir
 * only record a direction and some flags, and Start turns them into the first clip. Attack picks a
 * random spot near a target, and the MOVE coroutine walks the troop there over about two seconds
 * of server time, switching walk clips as the heading changes. On arrival MOVE loops an attack
 * clip and hooks the animator's event callback, which launches a LeanTween arrow along a Bezier
 * arc at the target. Clip names come from enum ToString, so each enum member played must name a
 * clip in the sprite's animation library.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MgrTroops : MonoBehaviour
{

    public GameObject source_arrow;
    /// <summary>
    /// The five direction enums share one ordinal order: right, back-right, back, back-left, left,
    /// front-left, front, front-right. The code converts between them by casting, for example a
    /// MOVEDIR result into an ATTACKDIR or a wagon clip, so reordering any one of them breaks that
    /// mapping.
    /// </summary>
    public enum SHOGUNMOVEDIR
    {
        SHOGUN_RR = 0,
        SHOGUN_BR,
        SHOGUN_BB,
        SHOGUN_BL,
        SHOGUN_LL,
        SHOGUN_FL,
        SHOGUN_FF,
        SHOGUN_FR
    };
    public enum WEAGONEMPTYANI
    {
        EMPTY_RR = 0,
        EMPTY_BR,
        EMPTY_BB,
        EMPTY_BL,
        EMPTY_LL,
        EMPTY_FL,
        EMPTY_FF,
        EMPTY_FR
    };
    public enum WEAGONFULLANI
    {
        FULL_RR = 0,
        FULL_BR,
        FULL_BB,
        FULL_BL,
        FULL_LL,
        FULL_FL,
        FULL_FF,
        FULL_FR
    };
    public enum ATTACKDIR
    {
        ATTACK_RR = 0,
        ATTACK_BR,
        ATTACK_BB,
        ATTACK_BL,
        ATTACK_LL,
        ATTACK_FL,
        ATTACK_FF,
        ATTACK_FR
    };
    public enum MOVEDIR
    {
        WALK_RR = 0,
        WALK_BR,
        WALK_BB,
        WALK_BL,
        WALK_LL,
        WALK_FL,
        WALK_FF,
        WALK_FR
    };
    public enum MOTION
    {
        NONE,
        MOVETO,
        MOVEATTACK,
        ATTACK,
        DEATH,
    }
    /// <summary>
    /// Troopsplace indexes its per-job lists with (int)JOB minus one, so WARRIOR maps to 0 and
    /// ASSASSINE maps to 3.
    /// </summary>
    public enum JOB
    {
        NONE = -1,
        SHOGUN,
        WARRIOR,
        ARCHER,
        KNIGHT,
        ASSASSINE,
        WEAGON
    }
    public JOB eJob = JOB.NONE;

    private tk2dTileMap mTileMap;
    private MOVEDIR curMoveDir = MOVEDIR.WALK_RR;
    private string weagonAni;
    private ATTACKDIR curAttackDir = ATTACKDIR.ATTACK_RR;
    private MOTION curState = MOTION.NONE;
    private LTBezierPath bezierPath;
    private List<LTDescr> listArrow = new List<LTDescr>();
    private Vector3 vStartPos;
    public tk2dSpriteAnimator animation;
    private bool bAttack;
    private Vector3 vTargetPos;
    private Vector3 vMovePos;

    /// <summary>
    /// Set by SetDir. It tells Start to reapply the attack-pose frame, because SetDir can run
    /// before Start has fetched the animator.
    /// </summary>
    private bool bkingdomDir = false;
    /// <summary>
    /// Set by either Move overload. Start then plays the recorded walk or wagon clip.
    /// </summary>
    private bool bEmpireDir = false;

    private bool bWeagon_full = false;
    public long marchID;
    public long kingdomID;
	/// <summary>
	/// Fetches the animator if it was not assigned, then applies any direction recorded before the
	/// first frame. Move only records values and the clip they select is played here, so a Move
	/// call made after Start changes no clip until Attack or MOVE plays one.
	/// </summary>
	void Start ()
    {
        if(animation == null)
        {
            animation = GetComponent<tk2dSpriteAnimator>();
        }
        bAttack = false;
        if(bkingdomDir)
        {
            animation.PlayFromFrame(curAttackDir.ToString(), 0);
            animation.StopAndResetFrame();
        }
        if (bEmpireDir)
        {
            string aniName;
            if (eJob != JOB.WEAGON)
            {
                aniName = curMoveDir.ToString();
            }
            else
            {
                // For example WALK_BR, ordinal 1, becomes EMPTY_BR or FULL_BR by the same ordinal.
                if(bWeagon_full == false)
                    aniName = ((WEAGONEMPTYANI)curMoveDir).ToString();
                else
                    aniName = ((WEAGONFULLANI)curMoveDir).ToString();
            }
            // A missing clip is skipped silently, but the rate change below still applies to
            // whatever clip is current.
            if (animation.GetClipByName(aniName) != null)
            {
                animation.Play(aniName);
            }
            // ClipFps multiplies the current rate instead of setting one, so each such line in
            // this class compounds on the value left before it.
            animation.ClipFps = animation.ClipFps * 1.1f;
        }
    }
    /// <summary>
    /// Returns false when no animator is attached, which lets the wait loops in Troopsplace.Action
    /// end.
    /// </summary>
    public bool IsPlaying()
    {
        if(animation != null)
        {
            return animation.Playing;
        }
        return false;
    }
    /// <summary>
    /// Shows the first frame of the attack clip as a still pose. Troopsplace calls this through
    /// SendMessage by name, so the method name and parameter type must stay as they are.
    /// </summary>
    void SetDir(ATTACKDIR dir)
    {
        curAttackDir = dir;
        bkingdomDir = true;
        if (animation != null)
        {
            animation.PlayFromFrame(curAttackDir.ToString(), 0);
            animation.StopAndResetFrame();
        }
    }
    /// <summary>
    /// Waits one frame, then shows frame 0 of the walk clip for dir and stops it in place.
    /// </summary>
    IEnumerator SetDirCor(MOVEDIR dir)
    {
        yield return new WaitForSeconds(0.0f);
        if(animation != null)
        {
            animation.PlayFromFrame(dir.ToString(), 0);
            animation.Stop();
        }
    }

    /// <summary>
    /// Invoked by name through SendMessage from Troopsplace.Action.
    /// </summary>
    void Stop()
    {
        if (animation != null)
        {
            animation.StopAndResetFrame();
        }
    }
    /// <summary>
    /// Plays the attack clip once, so IsPlaying turns false when the clip ends. Troopsplace.Action
    /// relies on this to sequence its three rounds.
    /// </summary>
    void SetActionPlay(ATTACKDIR attack)
    {
        if (animation != null)
        {
            animation.Play(attack.ToString(), tk2dSpriteAnimationClip.WrapMode.Once);
        }
    }
    /// <summary>
    /// Maps the heading from start to target into one of eight walk directions. The angle comes
    /// from Atan2, or is fixed at 90 or 270 degrees when X is zero, so a zero-length move counts as
    /// 270. It is converted to degrees, shifted into 0 to 360, and the if chain below picks
    /// 45-degree bands centred on multiples of 45. Example: a target 10 right and 10 up gives π/4,
    /// which is 45 degrees and WALK_BR; straight down gives 270, which is WALK_FF. A boundary such
    /// as 23 falls into the earlier band because the chain is tested in order.
    /// </summary>
    MOVEDIR CalcMoveDir(Vector3 start , Vector3 target)
    {
        MOVEDIR moveDir = MOVEDIR.WALK_RR;
        float X;
        float Y;
        X = target.x - start.x;
        Y = target.y - start.y;
        float moveSpeed = 0.0f;
        float deltaY = 0.0f;
        double angle = 0;
        double convert = 0;
        if (X == 0.0f)
        {
            moveSpeed = 0.0f;
            if (Y > 0.0f)
            {
                angle = System.Math.PI / 2.0f;
                deltaY = 70.0f;
            }
            else
            {
                angle = 3.0f * System.Math.PI / 2.0f;
                convert = 270;
                deltaY = -70.0f;
            }
        }
        else
        {
            angle = System.Math.Atan2(Y, X);
            moveSpeed = (float)(System.Math.Cos(angle)) * 70.0f;
            deltaY = (float)(System.Math.Sin(angle)) * 70.0f;
        }
        // Converts radians to degrees.
        convert = angle * 57.2957801818847656;
        if (convert < 0)
        {
            convert += 360;
        }


        int sector = (int)(convert / 45.0f + 0.5f);
        moveDir = (MOVEDIR)((sector) % 8);


        if (convert >= 0 && convert <= 23)
        {
            moveDir = MOVEDIR.WALK_RR;
        }
        else if (convert >= 23 && convert <= 68)
        {
            moveDir = MOVEDIR.WALK_BR;
        }
        else if (convert >= 68 && convert <= 113)
        {
            moveDir = MOVEDIR.WALK_BB;
        }
        else if (convert >= 113 && convert <= 158)
        {
            moveDir = MOVEDIR.WALK_BL;
        }
        else if (convert >= 158 && convert <= 203)
        {
            moveDir = MOVEDIR.WALK_LL;
        }
        else if (convert >= 203 && convert <= 248)
        {
            moveDir = MOVEDIR.WALK_FL;
        }
        else if (convert >= 248 && convert <= 293)
        {
            moveDir = MOVEDIR.WALK_FF;
        }
        else if (convert >= 293 && convert <= 338)
        {
            moveDir = MOVEDIR.WALK_FR;
        }
        else if (convert >= 338)
        {
            moveDir = MOVEDIR.WALK_RR;
        }
       
        return moveDir;
    }
    /// <summary>
    /// Straight-line distance in the x-y plane from the current position to vMovePos; z is ignored.
    /// </summary>
    double Dist()
    {
        double dist = 0;
        double deltaX = 0;
        double deltaY = 0;
        deltaX = vMovePos.x - this.transform.position.x;
        deltaY = vMovePos.y - this.transform.position.y;
        dist = System.Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

        return dist;
    }
    /// <summary>
    /// The animator calls this on clip event frames once MOVE has registered it. Each call launches
    /// one arrow toward vTargetPos along a cubic Bezier whose two control points coincide at the
    /// midpoint, raised by a third of the distance. Example: from (0,0) to (300,0) the distance is
    /// 300, so both control points sit at (150, 99) and the arrow arcs upward. LeanTween moves the
    /// arrow over 1.5 seconds, turns it along the path and destroys it at the end.
    /// </summary>
    void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
    {
        //이벤트 호출시즘에 화살표 발사 
        double dist = 0;
        double deltaX = 0;
        double deltaY = 0;
        deltaX = vTargetPos.x - this.transform.position.x;
        deltaY = vTargetPos.y - this.transform.position.y;
        dist = System.Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        

        List<Vector3> points = new List<Vector3>();

        Vector3 vStart = this.transform.position;
        Vector3 vEnd = vTargetPos;
        // Keeps the arrow's path at the shooter's depth rather than the target's z.
        vEnd.z = vStart.z;
    
        
        Vector3 dir = ((vEnd + vStart) / 2.0f);
        dir.y += (float)dist * 0.33f;
        Vector3 dir2 = ((vEnd + vStart) / 2.0f);
        dir2.y += (float)dist * 0.33f;
        points.Add(vStart);
        points.Add(dir);
        points.Add(dir2);
        points.Add(vEnd);

        bezierPath = new LTBezierPath(new Vector3[] { points[0], points[1], points[2], points[3] });

        GameObject goArrow = GameObject.Instantiate(source_arrow, this.transform.position, new Quaternion());
        
        goArrow.transform.position = this.transform.position;
        goArrow.transform.SetParent(this.gameObject.transform, false);

        goArrow.GetComponent<Arrow>().SetPos(vStart,dir, dir2, vEnd);
        goArrow.GetComponent<Arrow>().SetLt(LeanTween.move(goArrow, bezierPath.pts, 1.5f).setOrientToPath2d(true).setDestroyOnComplete(true));



    }
    /// <summary>
    /// Only stores both points; nothing moves until Attack or MOVE uses them.
    /// </summary>
    public void MoveToAttack(Vector3 vTargetPos, Vector3 vMovePos)
    {
        this.vTargetPos = vTargetPos;
        this.vMovePos = vMovePos;
    }
    /// <summary>
    /// Records the direction and the job for Start; see bEmpireDir.
    /// </summary>
    public void Move(MOVEDIR move , JOB job)
    {
        curMoveDir = move;
        eJob = job;
        bEmpireDir = true;
    }
    /// <summary>
    /// Weagon full check
    /// </summary>
    public void Move(MOVEDIR move , bool bWeagonFull = false)
    {
        // Wagon overload. It leaves eJob unchanged and records whether the full or the empty clip
        // set is used.
        curMoveDir = move;
        bEmpireDir = true;
        bWeagon_full = bWeagonFull;
    }

    /// <summary>
    /// Waits one frame, fetches the animator if needed, then plays the walk clip for move and
    /// raises its rate by 10%.
    /// </summary>
    IEnumerator TARGETMOVE(MOVEDIR move , JOB job)
    {
        yield return new WaitForSeconds(0.0f);

        if (animation == null)
        {
            animation = GetComponent<tk2dSpriteAnimator>();
        }
        curMoveDir = move;
        eJob = job;
        string aniname = curMoveDir.ToString();
        animation.Play(aniname);
        animation.ClipFps = animation.ClipFps * 1.1f;
    }
    /// <summary>
    /// Starts the one-time move-and-attack. It does nothing once bAttack is set or when there is no
    /// animator. Archers stop either 50 to 70 left or 250 to 270 right of the target, and 80 to 120
    /// above or below it. Other jobs stop 50 to 150 right of the target and within 50 vertically.
    /// </summary>
    public void Attack(Vector3 vTarget , tk2dTileMap map)
    {
        if (bAttack == false && animation != null)
        {
            mTileMap = map;

            vTargetPos = vTarget;
            if (eJob == JOB.ARCHER)
            {
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    vMovePos.x = vTarget.x + UnityEngine.Random.Range(-70f, -50f);
                }
                else
                {
                    vMovePos.x = vTarget.x + UnityEngine.Random.Range(250f, 270f);
                }
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    vMovePos.y = vTarget.y + UnityEngine.Random.Range(80f, 120f);
                }
                else
                {
                    vMovePos.y = vTarget.y + UnityEngine.Random.Range(-80f, -120f);
                }
            }
            else
            {
                vMovePos.x = vTarget.x + UnityEngine.Random.Range(50f, 150f);
                vMovePos.y = vTarget.y + UnityEngine.Random.Range(50f, -50f);
            }
            vMovePos.z = vTarget.z;

            curState = MOTION.MOVEATTACK;
            // The timestamp is truncated to whole seconds, and MOVE scales it back to
            // milliseconds, so the walk can begin part-way. Example: a timestamp of 12,700 ms
            // gives startTime 12, so the first step already counts 700 of the 2,000 ms.
            long startTime = GameData.sGameData.GetDBTimestampMilliSec() / 1000;
            vStartPos = this.transform.position;

            float deltaX = 0;
            float deltaY = 0;
            deltaX = vMovePos.x - vStartPos.x;
            deltaY = vMovePos.y - vStartPos.y;

            string aniName = curMoveDir.ToString();
            animation.Play(aniName);
            // Doubles the rate of the walk clip just started; MOVE doubles it again at each
            // direction change.
            animation.ClipFps = animation.ClipFps * 2.0f;

            StartCoroutine(MOVE(startTime, startTime + 2 /*유닛의 보폭에 따라 걸음*/, deltaX, deltaY, vStartPos, vMovePos));
            bAttack = true;
        }
    }
    
    /// <summary>
    /// True once Attack has started the move; this class never resets it.
    /// </summary>
    public bool GetAttack()
    {
        return bAttack;
    }
    /// <summary>
    /// Each frame places the troop at start plus delta times the elapsed fraction, which is elapsed
    /// milliseconds divided by (finishTime - startTime) × 1000. Example: in the two-second window,
    /// 1,000 ms elapsed puts the troop halfway. The fraction is not clamped, and the arrival branch
    /// snaps the troop to endPos.
    /// </summary>
    IEnumerator MOVE(long startTime, long finishTime, float deltaX, float deltaY , Vector3 startPos , Vector3 endPos)
    {
        long curTime = 0;
        int posCount = 0;
        Vector3 executePos = Vector3.zero;
        // Every position written by this coroutine uses z = -3.1, whatever the start or target
        // depth.
        executePos.z = -3.1f;
        int posX = 0;
        int posY = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.0f);
            curTime = GameData.sGameData.GetDBTimestampMilliSec();
            //현재시간에서 뺀다
            long progressTime = curTime - (startTime * 1000);

            executePos.x = startPos.x + deltaX * (((float)progressTime / ((float)finishTime - (float)startTime)) / 1000);
            executePos.y = startPos.y + deltaY * (((float)progressTime / ((float)finishTime - (float)startTime)) / 1000);

            // The heading is measured from last frame's position to the new one, so the walk clip
            // follows the actual step direction.
            MOVEDIR mov = CalcMoveDir(this.transform.position, executePos);
            if (mov != curMoveDir)
            {
                curMoveDir = mov;
                string aniName = curMoveDir.ToString();
                animation.Play(aniName);
                animation.ClipFps = animation.ClipFps * 2.0f;

            }
            this.transform.position = new Vector3(executePos.x, executePos.y, executePos.z);
			
			posCount+=1;
			
			// From the eighth frame on, each frame looks up the tile under the troop and converts
			// it to DB coordinates. mTileMap must already have been set by Attack.
			if (posCount >= 8)
			{
				int px=0;
				int py=0;
				mTileMap.GetTileAtPosition(executePos, out px, out py);
				ConvertPosTileToDB(px, py, out posX, out posY);
			}
			
            // Compares whole seconds of server time with finishTime.
            if (curTime / 1000 >= finishTime)
            {
                //목적지도달
                this.transform.position = new Vector3(endPos.x , endPos.y, executePos.z);

                deltaX = vTargetPos.x+100 - this.transform.position.x;
                deltaY = vTargetPos.y - this.transform.position.y;

                // Shifts the stored target 100 to the right. The attack facing and every later
                // arrow aim at this shifted point.
                vTargetPos.x = vTargetPos.x + 100;
                // The walk direction becomes an attack clip through the shared ordinal order.
                ATTACKDIR att = (ATTACKDIR)CalcMoveDir(this.transform.position, vTargetPos);
               
                string aniName = att.ToString();
                animation.Play(aniName, tk2dSpriteAnimationClip.WrapMode.RandomLoop);
                if (eJob == JOB.ARCHER)
                {
                    animation.ClipFps = animation.ClipFps * 2.0f;
                }
                else
                {
                    animation.ClipFps = animation.ClipFps * 1.0f;
                }
                // From here on, the animator's event frames fire arrows through
                // AnimationEventTriggered.
                animation.AnimationEventTriggered = AnimationEventTriggered;
                
                curState = MOTION.ATTACK;
                yield break;
            }

          
        }

    }
    /// <summary>
    /// Converts tile-map coordinates to DB grid coordinates using the empire map size. Example:
    /// with mSizeX = mSizeY = 10 and tile (2, 4), x = floor((10 - 1 - 2) + (10 - 4) / 2) = 10 and y
    /// = ceil((4 - 4 + 10) / 2) = 5.
    /// </summary>
    public void ConvertPosTileToDB(int tileX, int tileY, out int x, out int y)
    {
        x = (int)System.Math.Floor((UIMgrEmpire.Instance.mSizeX - 1 - tileX) + (UIMgrEmpire.Instance.mSizeY - tileY) / 2.0f);
        y = (int)System.Math.Ceiling((2 * tileX - tileY + UIMgrEmpire.Instance.mSizeY) / 2.0f);
    }
    /// <summary>
    /// Opens the march menu for this troop, passing marchID and this object.
    /// </summary>
    public void OpenMenu()
    {
        UIMgrEmpire.Instance.openMarchTroopsMenu(marchID, gameObject);
    }
}

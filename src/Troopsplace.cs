/*
 * Shows each troop type as a small formation and sends new troops walking to it. MoveTroops spawns
 * PersonMover copies that follow a building's path plus the last three waypoints of the job's
 * first path. When one arrives, OnOneWayFinished syncs that job's formation to the count in
 * GameData and destroys the walker. SetTroopsCount adds or removes MgrTroops copies under the
 * job's LastPos anchor in rows of six, and a click on one runs Action, which plays the attack clip
 * three times on the whole group.
 */
#region

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Plugins.Smart2DWaypoints.Scripts;


#endregion

public class Troopsplace : MonoBehaviour
{
    public List<PersonMover> troops_list;
    public List<GameObject> LastPos;
    public List<GameObject> troopsPos;

    /// <summary>
    /// Set in Start, so it stays null until this component's first frame.
    /// </summary>
    public static Troopsplace Inst = null;

    public List<Path> Paths_Knight;
    public List<Path> Paths_Archer;
    public List<Path> Paths_Ass;
    public List<Path> Paths_Warrior;

    /// <summary>
    /// Grid spacing for SetTroopsCount. With -20, each column moves 24 right and 12 up, and each
    /// row moves 40 left and 24 up.
    /// </summary>
    private float size = -20.0f;

    public int TestPositionCode;

    /// <summary>
    /// One flag per job that stops Action from starting again while it runs. The index order
    /// matches LastPos.
    /// </summary>
    public bool[] bPlay = new bool[4] { false, false, false, false };
    /// <summary>
    /// Handler names that tk2dUIItem sends on click, indexed by job minus one. They must match the
    /// names of the SetAction methods.
    /// </summary>
    public string[] OnClickMethodName = new string[4] { "SetActionWarrior", "SetActionArcher", "SetActionKnight", "SetActionAss" };

    void Start()
    {
        Inst = this;
    }

    #region Unity Methods

    void Update()
    {
     
    }

    #endregion
    /// <summary>
    /// Spawns nCount walkers of nType along the path of the building chosen by PositionCode. A code
    /// of zero or less returns before anything is spawned, and only the four listed jobs pick a
    /// path list.
    /// </summary>
    public void MoveTroops(MgrTroops.JOB nType, int nCount, int PositionCode = 0)
    {
        List<Path> path = new List<Path>();
        switch (nType)
        {
            case MgrTroops.JOB.WARRIOR:
                path = Paths_Warrior;
                break;
            case MgrTroops.JOB.ARCHER:
                path = Paths_Archer;
                break;
            case MgrTroops.JOB.KNIGHT:
                path = Paths_Knight;
                break;
            case MgrTroops.JOB.ASSASSINE:
                path = Paths_Ass;
                break;
        }

        // 임시 경로
        if (PositionCode <= 0)
        {
            return;
        }

        // Only the last two digits select the building, so 1203 looks up "bd_3".
        int posCode = PositionCode%100;

        GameObject buildings =  Common.FindChildObject(UIMgrKingdom.Instance.gameObject , "buildings_inner");
        GameObject bd = Common.FindChildObject(buildings , "bd_" + posCode);
        GameObject testPath = Common.FindChildObject(bd, "Path");
        Path p = testPath.GetComponent<Path>();
        // Appends the job path's final three waypoints once, adding one Bezier entry per waypoint.
        // bLast3Remove then stops later calls from appending again, whatever job they pass.
        if (p.bLast3Remove == false)
        {
            p.Waypoints.Add(path[0].Waypoints[path[0].Waypoints.Count - 3].transform);
            p.BezierPoints.Add(new Vector3());
            p.Waypoints.Add(path[0].Waypoints[path[0].Waypoints.Count - 2].transform);
            p.BezierPoints.Add(new Vector3());
            p.Waypoints.Add(path[0].Waypoints[path[0].Waypoints.Count - 1].transform);
            p.BezierPoints.Add(new Vector3());
            p.bLast3Remove = true;
        }

        for (int i = 0; i < nCount; i++)
        {
            // troops_list holds one prefab per job, indexed by job minus one.
            PersonMover mover = Instantiate(troops_list[((int)nType) - 1]);
            mover.walkFlag = true;
            mover.JOB = nType;
            mover.Speed = 80;

            mover.gameObject.GetComponent<tk2dSprite>().SortingOrder = 5;

            // Arrival is handled in OnOneWayFinished, which also destroys the walker.
            mover.OneWayFinished += OnOneWayFinished;
            mover.Go(p);
            mover.bMoveSpeedChange = true;
            mover.transform.SetParent(transform);
        }

    }

    /// <summary>
    /// Runs when a walker reaches the end of its path. It unsubscribes, sets that job's formation
    /// to the count in GameData.mNumTroops (warrior 0, archer 1, knight 2, assassin 3), then
    /// destroys the walker.
    /// </summary>
    private void OnOneWayFinished(object sender, System.EventArgs e)
    {
        // Destroy arrived object.
        PersonMover mover = sender as PersonMover;

        mover.OneWayFinished -= OnOneWayFinished;
        switch (mover.JOB)
        {
            case MgrTroops.JOB.WARRIOR:
                SetTroopsCount(mover.JOB, GameData.sGameData.mNumTroops[0], false);
                break;
            case MgrTroops.JOB.ARCHER:
                SetTroopsCount(mover.JOB, GameData.sGameData.mNumTroops[1], false);
                break;
            case MgrTroops.JOB.KNIGHT:
                SetTroopsCount(mover.JOB, GameData.sGameData.mNumTroops[2], false);
                break;
            case MgrTroops.JOB.ASSASSINE:
                SetTroopsCount(mover.JOB, GameData.sGameData.mNumTroops[3], false);
                break;
        }
        Destroy(mover.gameObject);
    }

    /// <summary>
    /// Makes the job's formation under LastPos hold exactly nCount troops; init clears it first.
    /// Slot n sits at column n % 6 and row n / 6. Example: slot 7 is column 1, row 1, so x = 24 -
    /// 40 = -16 and y = (20 + 40) × 0.6 = 36. This is a local offset, because the parent is set
    /// with worldPositionStays false.
    /// </summary>
    public void SetTroopsCount(MgrTroops.JOB job, int nCount, bool init = false)
    {
        int nIndex = ((int)job) - 1;
        if (init)
        {
            NGUITools.DestroyChildren(LastPos[nIndex].transform);
        }

        int nPlaced = LastPos[nIndex].transform.childCount;

        if (nPlaced == nCount)
        {
            return;
        }
        else if (nPlaced < nCount)
        {
            nCount = nCount - nPlaced;

            GameObject troopPrefab = troops_list[nIndex].gameObject;

            Bounds bounds = troopPrefab.GetComponent<tk2dSprite>().GetBounds();

            for (int i = 0; i < nCount; i++)
            {
                float x, y;
                x = (nPlaced + i) % 6;
                y = (nPlaced + i) / 6;
                Vector3 vPosition;
                vPosition = Vector3.left * x * size * 1.2f;
                vPosition.x += y * (size * 2.0f);
                vPosition.y = Vector3.down.y * x * size;
                vPosition.y += y * (-size * 2.0f);
                vPosition.y *= 0.6f;

                GameObject goTroop = Instantiate(troopPrefab, vPosition, Quaternion.identity);

                // Sets the still ATTACK_FR pose by name; SetDir also flags Start to reapply it.
                goTroop.GetComponent<MgrTroops>().SendMessage("SetDir", MgrTroops.ATTACKDIR.ATTACK_FR);
                // Each later slot gets a lower order, so back rows draw behind front ones.
                goTroop.GetComponent<tk2dSprite>().SortingOrder = -i + -nPlaced;

                tk2dUIItem item = goTroop.GetComponent<tk2dUIItem>();
                // A click on this troop calls the job's SetAction method on this object.
                item.sendMessageTarget = gameObject;
                item.SendMessageOnClickMethodName = OnClickMethodName[nIndex];
                goTroop.transform.SetParent(LastPos[nIndex].transform, false);
            }
        }
        else
        {
            // Removes children from the highest index down to nCount, collecting them first and
            // destroying them after. Unity's Destroy finishes at the end of the frame, so
            // childCount drops only then.
            List<GameObject> destroyList = new List<GameObject>();
            for (int i = nPlaced - 1; i >= nCount; i--)
            {
                destroyList.Add(LastPos[nIndex].transform.GetChild(i).gameObject);
            }
            foreach (GameObject go in destroyList)
            {
                Destroy(go);
            }
            destroyList.Clear();

        }
    }

    /// <summary>
    /// Starts the warrior group's attack sequence if the group has troops and no sequence is
    /// running. The three methods below do the same for archer, knight and assassin, slots 1 to 3.
    /// </summary>
    public void SetActionWarrior()
    {
        MgrTroops[] bucket = LastPos[0].GetComponentsInChildren<MgrTroops>();
        if(bucket.Length > 0 )
        {
            if(bPlay[0] == false)
            {
                StartCoroutine(Action(MgrTroops.JOB.WARRIOR));
            }
        }
    }
    public void SetActionArcher()
    {
        MgrTroops[] bucket = LastPos[1].GetComponentsInChildren<MgrTroops>();
        if (bucket.Length > 0)
        {
            if (bPlay[1] == false)
            {
                StartCoroutine(Action(MgrTroops.JOB.ARCHER));
            }
        }
    }
    public void SetActionKnight()
    {
        MgrTroops[] bucket = LastPos[2].GetComponentsInChildren<MgrTroops>();
        if (bucket.Length > 0)
        {
            if (bPlay[2] == false)
            {
                StartCoroutine(Action(MgrTroops.JOB.KNIGHT));
            }
        }
    }
    public void SetActionAss()
    {
        MgrTroops[] bucket = LastPos[3].GetComponentsInChildren<MgrTroops>();
        if (bucket.Length > 0)
        {
            if (bPlay[3] == false)
            {
                StartCoroutine(Action(MgrTroops.JOB.ASSASSINE));
            }
        }
    }
    /// <summary>
    /// Plays ATTACK_FR once on every troop in the group and waits until each has stopped, for three
    /// rounds. It then restores the still pose and clears bPlay. All troops start together, so
    /// waiting on each in turn ends only when all have finished.
    /// </summary>
    IEnumerator Action(MgrTroops.JOB job)
    {
        bPlay[((int)job)-1] = true;

        MgrTroops[] child = LastPos[((int)job) - 1].GetComponentsInChildren<MgrTroops>();

        for(int i = 0 ; i < child.Length; i++)
        {
            child[i].SendMessage("SetActionPlay", MgrTroops.ATTACKDIR.ATTACK_FR);
        }
        for(int i = 0 ; i < child.Length ; i++)
        {
            while (child[i].IsPlaying())
                yield return null;
        }

        for (int i = 0; i < child.Length; i++)
        {
            child[i].SendMessage("SetActionPlay", MgrTroops.ATTACKDIR.ATTACK_FR);
        }
        for (int i = 0; i < child.Length; i++)
        {
            while (child[i].IsPlaying())
                yield return null;
        }

        for(int i = 0 ; i < child.Length ; i++)
        {
            child[i].SendMessage("SetActionPlay", MgrTroops.ATTACKDIR.ATTACK_FR);
        }
        for (int i = 0; i < child.Length; i++)
        {
            while (child[i].IsPlaying())
                yield return null;
        }
        for (int i = 0; i < child.Length; i++)
        {
            child[i].SendMessage("SetDir", MgrTroops.ATTACKDIR.ATTACK_FR);
            child[i].SendMessage("Stop");
        }
        bPlay[((int)job) - 1] = false;
    }
}

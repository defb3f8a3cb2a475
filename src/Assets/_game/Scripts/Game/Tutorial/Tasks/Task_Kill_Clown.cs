/*
 * Tutorial step in which the player kills a bonus clown to earn TNT. Start makes sure TNT and
 * FireJar are upgraded, halts the spawner, and spawns the clown at placeSpawn with an arrow on it.
 * It also rewrites the clown's rewards to one certain award of five TNT. After deleyToPause
 * seconds the clown is frozen and the pause button disabled. The task ends, restarting the
 * spawner, once the reported TNT count reaches five or more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Task_Kill_Clown : TutorialTaskBase {

    public GameObject prefabClown;
    private GameObject instanceClown;

    public Transform placeSpawn;
    public GameObject AnimArrow;
    private Zombie_Bonus clown;

    public float deleyToPause = 3f;

    private void Awake()
    {
        AnimArrow.gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        // A level of -1 gets one UpgradeSpell call; other levels are left as they are.
        if(UserSaves.instance.GetSpellUpgrade(ID_Spell.TNT) == -1)
        {
            UserSaves.instance.UpgradeSpell(ID_Spell.TNT);
        }
        if (UserSaves.instance.GetSpellUpgrade(ID_Spell.FireJar) == -1)
        {
            UserSaves.instance.UpgradeSpell(ID_Spell.FireJar);
        }
        // Stops current spawning so only the clown is on the field; StartProgrammSpawn restarts it
        // on completion.
        Spawner.instance.StopAllCoroutines();
        instanceClown = GameObject.Instantiate(prefabClown, placeSpawn.position, Quaternion.identity);
        clown = instanceClown.GetComponent<Zombie_Bonus>();
        AnimArrow.transform.parent = clown.transform;
        AnimArrow.transform.localPosition = Vector3.zero;

        // Needs at least one award on the clown; the list is replaced by a single entry with
        // chance 100 and count 5..5.
        var c = clown.awards[0];
        c.chance = 100f;
        c.type = ID_Award.SpellCount;
        c.idSpell = ID_Spell.TNT;
        c.minCount = 5;
        c.maxCount = 5;
        clown.awards = new Zombie_Bonus.AwardConfig[] { c };

        UserSaves.instance.OnChangeCountSpells += OnChangeCountSpells;

        StartCoroutine(ProgrammWaitClown());
    }

    private IEnumerator ProgrammWaitClown()
    {
        yield return new WaitForSeconds(deleyToPause);
        if (clown != null)
        {
            clown.speed = 0f;
            clown.StopAllCoroutines();
        }
        if(AnimArrow != null)
        {
            AnimArrow.gameObject.SetActive(true);
        }
        UIGamePlay.instance.pauseButton.interactable = false;
        // Keeps the coroutine alive while the clown exists; the spell-count handler stops it.
        while (instanceClown != null)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void OnChangeCountSpells(ID_Spell id,int count)
    {
        // Only TNT counts of 5 or more end the task, matching the five TNT the award grants.
        if (id == ID_Spell.TNT && count > 4)
        {
            UserSaves.instance.OnChangeCountSpells -= OnChangeCountSpells;
            UIGamePlay.instance.pauseButton.interactable = true;
            Spawner.instance.StartProgrammSpawn();
            StopAllCoroutines();
            CallBackAndDestroy();
        }
    }
}

/*
 * A clickable bonus zombie that walks at a constant speed and sits in a shared static list while
 * alive. After lifeTime seconds it plays a MoveUp animation and removes itself. Clicking it plays
 * the death animation and tries its awards in order, granting the first that rolls its chance.
 * When none does, GarantMoney is paid with a coin effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Zombie_Bonus : MonoBehaviour {


    [Serializable]
    public struct AwardConfig {
        public GameObject prefabRainCoins;
        public BonusItem prefabBonusItem;
        public ConfigWeaponsList configFile;
        public ID_Award type;
        public ID_Spell idSpell;
        public ID_Weapon idWeapon;
        public int minCount;
        public int maxCount;
        [Range(0, 100)] public float chance;

        public bool TryGiveAward (Vector2 pos) {
            if (TryChance () && IsPossible ()) {
                // The int overload of Random.Range excludes its upper bound, so the +1 makes
                // maxCount reachable: minCount 2 and maxCount 4 give 2, 3 or 4.
                var count = UnityEngine.Random.Range (minCount, maxCount + 1);
                GiveAward (count, pos);
                return true;
            } else {
                return false;
            }
        }

        private void GiveAward (int count, Vector2 pos) {
            if (type == ID_Award.Money) {
                UserSaves.instance.Money += count;
                Instantiate(prefabRainCoins, pos, Quaternion.identity);
            } else if (type == ID_Award.SpellCount) {
                var item = Instantiate (prefabBonusItem, pos, Quaternion.identity);
                item.containtsItems = count;
                item.id = idSpell;
                item.m_render.sprite = configFile.DictSpells[idSpell].sprite;
            } else if (type == ID_Award.SpellUpgrade) {
                UserSaves.instance.UpgradeSpell (idSpell);
            } else if (type == ID_Award.WeaponUpgrade) {
                UserSaves.instance.UpgradeWeapon (idWeapon);
            } else if (type == ID_Award.WallUpgrade) {
                UserSaves.instance.WallUpgrade += 1;
            } else if (type == ID_Award.HomeUpgrade) {
                UserSaves.instance.HomeUpgrade += 1;
            } else if (type == ID_Award.ShopUpgrade) {
                UserSaves.instance.ShopUpgrade += 1;
            } else if (type == ID_Award.FactoryUpgrade) {
                UserSaves.instance.FactoryUpgrade += 1;
            } 
        }

        private bool TryChance () {
            // A roll in 0..100 at or below chance, so chance 25 succeeds about a quarter of the
            // time.
            float tryChance = UnityEngine.Random.Range (0f, 100f);
            return tryChance <= chance;
        }

        private bool IsPossible () {
            return true;
        }
    }
    [Tooltip ("Каждая награда имеет свой шанс на выдачу, есть вероятность получить все или ничего")]
    public AwardConfig[] awards;

    public GameObject prefabRainCoins;

    [Tooltip ("Выдается если не сработал шанс на всех бонусах")]
    public int GarantMoney;
    public float speed;

    public float lifeTime = 10;
    
    IEnumerator Start () {
        allZombies.Add (this);
        yield return new WaitForSeconds (lifeTime);
        GetComponent<Animator>().SetTrigger("MoveUp");
        Destroy(gameObject, 3.0f);
    }

    void Update () {
        transform.Translate (speed * Time.deltaTime, 0, 0);
    }

    private void OnDestroy () {
        allZombies.Remove (this);
    }

    private void OnMouseDown()
    {
        OnDeathZombie();
    }

    private void OnDeathZombie () {
        // The collider goes off first so a second click cannot award twice during the one-second
        // death animation, and disabling the component stops Update moving the body.
        GetComponent<Collider2D> ().enabled = false;
        armatureAnim.animation.GotoAndPlayByTime ("Death", 0, 1);
        Destroy (gameObject, 1f);
        enabled = false;
        GiveAward ();
    }

    private void GiveAward () {
        bool[] hits = new bool[awards.Length];
        // Awards are tried in array order and the loop stops at the first success, so later awards
        // are rolled only when earlier ones failed; e.g. two 50% awards give the first half the
        // time, the second a quarter, and nothing a quarter, which falls back to GarantMoney.
        for (int i = 0; i < awards.Length; i++) {
            hits[i] = awards[i].TryGiveAward (transform.position);
            if (hits[i]) break;
        }

        if (hits.All ((a) => a == false)) {
            UserSaves.instance.Money += GarantMoney;
            Instantiate(prefabRainCoins, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Доступ ко всем существующим зомби в сцене
    /// </summary>
    public static List<Zombie_Bonus> allZombies = new List<Zombie_Bonus> ();

    public DragonBones.UnityArmatureComponent armatureAnim;
}

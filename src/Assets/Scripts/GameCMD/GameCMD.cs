/*
 * Turns text commands into game actions. Execute splits each string on single spaces and hands the
 * parts to ExecuteSeparatedArgs, which branches on how many parts there are and on their keywords.
 * Only the three-part form "unlock weapon <name>" has an effect: it unlocks that ID_Weapon through
 * UserSaves when the weapon is still locked. The static constructor builds the weapon-name lookup
 * before any command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameCMD
{
    private static Dictionary<string, ID_Weapon> dictWeapons;

    private const string idCommandUnlock = "unlock";
    private const string idCommandUpgrade = "upgrade";
    private const string idCommandWeapon = "weapon";
    private const string idCommandSpell = "spell";

    private const string separatorOfCommandsStr = " ";
    private static char[] separatorOfCommands;

    static GameCMD ()
    {
        // Keys are the enum member names, so a lookup matches only the exact, case-sensitive name,
        // such as "Colt45".
        var arrWeapons = Enum.GetValues(typeof(ID_Weapon)).Cast<ID_Weapon>().ToArray();
        dictWeapons = arrWeapons.ToDictionary(a=>a.ToString());

        separatorOfCommands = separatorOfCommandsStr.ToCharArray();
    }

    public static void Execute(params string[] commands)
    {
        for (int i = 0; i < commands.Length; i++)
        {
            //разделяем комманду на составные команды, разделенные пробелом
            var separatedCommands = commands[i].Split(separatorOfCommands);
            // Splitting on one space keeps empty parts. "unlock  weapon Colt45" with a double
            // space gives four parts and matches no branch.
            ExecuteSeparatedArgs(separatedCommands);
        }
    }

    private static void ExecuteSeparatedArgs( params string[] args)
    {
        if (args.Length == 0)
        {
            return;
        }
        if (args.Length == 1)
        {
            
        }
        else if(args.Length == 2)
        {
            if (idCommandUnlock.Equals(args[0]))
            {
                if (idCommandWeapon.Equals(args[1]))
                {
                }
            }
            else
            {

            }
        }
        else if (args.Length == 3)
        {
            if (idCommandUnlock.Equals(args[0]))
            {
                if (idCommandWeapon.Equals(args[1]))
                {
                    //unlock weapon Colt45
                    if (dictWeapons.ContainsKey(args[2]))
                    {
                        // Parse gets a name that ContainsKey has just confirmed. A
                        // GetWeaponUpgrade result of -1 is taken as the locked state, so a weapon
                        // that is already unlocked is left as it is.
                        ID_Weapon weapon = (ID_Weapon)Enum.Parse(typeof(ID_Weapon), args[2]);
                        //проверить разблокировано ли оружие
                        if (UserSaves.instance.GetWeaponUpgrade(weapon) == -1)
                        {
                            //разблокировать оружие
                            UserSaves.instance.UpgradeWeapon(weapon);
                        }
                    }
                    else if(dictWeapons.Any(a=>a.Key.Equals(args[2])))
                    {
                        Debug.LogError("n with id = " + args[2]);
                    }
                    else
                    {
                        Debug.LogError("try unlock not exist weapon with id = " + args[2]);
                    }
                }
            }
            else
            {

            }
        }
        else
        {

        }
    }
}

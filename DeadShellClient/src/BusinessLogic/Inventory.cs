/*
 * Stored player state and build settings. Credits, gold boxes, ammo, owned weapons, opened-case
 * count and energy each live in PlayerPrefs and are read fresh on every get. A new player starts
 * with 100 credits, 3 gold boxes and 5 energy. GoldBoxes is the only value that notifies listeners
 * when set. EndlessEnergy decides whether EnergyManager spends energy.
 */
using System;
using UnityEngine;

namespace DeadShell.BusinessLogic
{
    public static class BuildConfiguration
    {
        /// <summary>
        /// Read-only rather than const, so the checks on it in the menus are not unreachable code.
        /// </summary>
        public static readonly bool Premium = false;
    }

    public static class PlayerProfile
    {
        /// <summary>
        /// Held in memory only, not in PlayerPrefs, so it is false again on every start until set.
        /// </summary>
        public static bool EndlessEnergy { get; set; }
    }

    public class Credits
    {
        public static Credits Instance { get; } = new Credits();

        public int Value
        {
            get { return PlayerPrefs.GetInt("Credits.value", 100); }
            set { PlayerPrefs.SetInt("Credits.value", value); }
        }
    }

    public class GlobalInventory
    {
        public static GlobalInventory Instance { get; } = new GlobalInventory();

        /// <summary>
        /// Raised with the new count whenever GoldBoxes is set.
        /// </summary>
        public event Action<int> OnGoldBoxesChanged;

        public int GoldBoxes
        {
            get { return PlayerPrefs.GetInt("GlobalInventory.goldBoxes", 3); }
            set
            {
                PlayerPrefs.SetInt("GlobalInventory.goldBoxes", value);
                // The event fires on every set, even when the count is unchanged. The
                // null-conditional call skips it when nothing has subscribed.
                OnGoldBoxesChanged?.Invoke(value);
            }
        }

        public void AddAmmo(Weapon.AmType ammoType, int count)
        {
            string key = "GlobalInventory.ammo." + ammoType;
            // Adds to the stored count: Pistol ammo goes from 0 to 24, then to 48 after a second
            // pistol ammo item.
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + count);
        }

        public void AddWeapon(Weapon.WpType type)
        {
            // Only a 1 flag is stored, so adding the same weapon twice changes nothing.
            PlayerPrefs.SetInt("GlobalInventory.weapon." + type, 1);
        }
    }

    public class StatManager
    {
        public static StatManager Instance { get; } = new StatManager();

        public int TotalCasesOpened
        {
            get { return PlayerPrefs.GetInt("StatManager.totalCasesOpened", 0); }
            set { PlayerPrefs.SetInt("StatManager.totalCasesOpened", value); }
        }
    }

    public class EnergyManager
    {
        public static EnergyManager Instance { get; } = new EnergyManager();

        public int Energy
        {
            get { return PlayerPrefs.GetInt("EnergyManager.energy", 5); }
            // The setter is private, so DecreaseEnergy is the only writer in this class.
            private set { PlayerPrefs.SetInt("EnergyManager.energy", value); }
        }

        /// <summary>
        /// Endless energy spends none.
        /// </summary>
        public void DecreaseEnergy()
        {
            if (!PlayerProfile.EndlessEnergy)
            {
                // Reads the stored value and writes it back one lower: 5 becomes 4.
                Energy--;
            }
        }
    }
}

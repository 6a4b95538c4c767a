/*
 * Fixed catalogues of game content: mercenaries, locations, monsters, items, weapons and reward
 * cards. Each has a single static Instance with a list built once. Player progress, such as unlock
 * flags, levels and new marks, lives in PlayerPrefs under keys of the form "Class.field.Name" and
 * is read fresh on every call. Defaults stand for a new player when no key is stored. Cards hands
 * out CardInfo entries whose Type and Id strings name members of these catalogues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadShell.BusinessLogic
{
    public class Mercenarie
    {
        public enum MercType { Soldier, Sniper, Medic }

        public MercType Type { get; }

        /// <summary>
        /// Starts at 1 and grows with every LevelUpMerc.
        /// </summary>
        public int Level
        {
            // Read on each access with no caching. LevelUpMerc writes this same key, for example
            // "Mercenaries.level.Soldier".
            get { return PlayerPrefs.GetInt("Mercenaries.level." + Type, 1); }
        }

        public Mercenarie(MercType type)
        {
            Type = type;
        }
    }

    public class Mercenaries
    {
        public static Mercenaries Instance { get; } = new Mercenaries();

        /// <summary>
        /// One entry per MercType, in enum order: Soldier, Sniper, Medic.
        /// </summary>
        private readonly List<Mercenarie> all = Enum.GetValues(typeof(Mercenarie.MercType)).Cast<Mercenarie.MercType>().Select(t => new Mercenarie(t)).ToList();

        public List<Mercenarie> GetAll()
        {
            // Returns the stored list itself, not a copy.
            return all;
        }

        /// <summary>
        /// A new player owns the first mercenary only.
        /// </summary>
        public bool IsMercenarieLocked(Mercenarie.MercType type)
        {
            // The default is 1 (unlocked) only for all[0], so with no key Soldier is unlocked and
            // Sniper and Medic are locked. Unlock stores 1 and clears the lock.
            return PlayerPrefs.GetInt("Mercenaries.unlocked." + type, type == all[0].Type ? 1 : 0) == 0;
        }

        public void Unlock(Mercenarie.MercType type)
        {
            PlayerPrefs.SetInt("Mercenaries.unlocked." + type, 1);
        }

        public void LevelUpMerc(Mercenarie.MercType type)
        {
            // Reads the current level and stores one more: a fresh Soldier at level 1 becomes 2.
            // Every enum value is in all, so First finds it.
            PlayerPrefs.SetInt("Mercenaries.level." + type, all.First(x => x.Type == type).Level + 1);
        }
    }

    public class Location
    {
        public int Id { get; }

        public Location(int id)
        {
            Id = id;
        }
    }

    public class Locations
    {
        public static Locations Instance { get; } = new Locations();

        /// <summary>
        /// Locations with ids 1 to 10.
        /// </summary>
        private readonly List<Location> all = Enumerable.Range(1, 10).Select(id => new Location(id)).ToList();

        public List<Location> GetAll()
        {
            return all;
        }

        public void Unlock(int id)
        {
            PlayerPrefs.SetInt("Locations.unlocked." + id, 1);
        }

        public int GetRandomUnlockedLocationId()
        {
            // Only id 1 defaults to unlocked. With no stored keys the list is [1], and Range(0, 1)
            // returns index 0, so the result is 1. The integer Range excludes its upper bound, so
            // any entry can be chosen.
            List<Location> unlocked = all.Where(x => PlayerPrefs.GetInt("Locations.unlocked." + x.Id, x.Id == 1 ? 1 : 0) == 1).ToList();
            return unlocked[UnityEngine.Random.Range(0, unlocked.Count)].Id;
        }
    }

    public class Monster
    {
        public enum MnType { Walker, Runner, Crawler, Spitter, Brute, Screamer }

        public MnType Type { get; }

        public Monster(MnType type)
        {
            Type = type;
        }
    }

    public class Monsters
    {
        public static Monsters Instance { get; } = new Monsters();

        /// <summary>
        /// One entry per MnType, in enum order, so list index i matches the enum position.
        /// </summary>
        private readonly List<Monster> all = Enum.GetValues(typeof(Monster.MnType)).Cast<Monster.MnType>().Select(t => new Monster(t)).ToList();

        public List<Monster> GetAll()
        {
            return all;
        }

        /// <summary>
        /// Marks the monster new as well, until SetViewed.
        /// </summary>
        public void Unlock(Monster.MnType type)
        {
            PlayerPrefs.SetInt("Monsters.unlocked." + type, 1);
            // Unlocking also sets the new flag, which stays until SetViewed clears it.
            PlayerPrefs.SetInt("Monsters.new." + type, 1);
        }

        public bool IsNew(Monster.MnType type)
        {
            return PlayerPrefs.GetInt("Monsters.new." + type, 0) == 1;
        }

        public void SetViewed(Monster.MnType type)
        {
            PlayerPrefs.SetInt("Monsters.new." + type, 0);
        }

        /// <summary>
        /// A new player has the first three monsters.
        /// </summary>
        public Monster.MnType GetRandomUnlockedMonster()
        {
            // The default depends on list position: indexes 0 to 2 (Walker, Runner, Crawler) are
            // unlocked, and Spitter, Brute and Screamer need an Unlock.
            List<Monster> unlocked = all.Where((x, i) => PlayerPrefs.GetInt("Monsters.unlocked." + x.Type, i < 3 ? 1 : 0) == 1).ToList();
            return unlocked[UnityEngine.Random.Range(0, unlocked.Count)].Type;
        }
    }

    public class IngameItem
    {
        public enum ItType { PistolAmmo, ShotgunAmmo, RifleAmmo, Medkit }

        public enum ItKind { Ammo, Heal }

        public ItType Type { get; }

        public IngameItem(ItType type)
        {
            Type = type;
        }

        public static ItKind GetItemKind(ItType type)
        {
            // Medkit is the only Heal item; every other type is Ammo.
            return type == ItType.Medkit ? ItKind.Heal : ItKind.Ammo;
        }

        /// <summary>
        /// The ammo that an Ammo item holds; other kinds hold none, and give Pistol.
        /// </summary>
        public Weapon.AmType GetAmmoType()
        {
            switch (Type)
            {
                case ItType.ShotgunAmmo:
                    return Weapon.AmType.Shotgun;
                case ItType.RifleAmmo:
                    return Weapon.AmType.Rifle;
                default:
                    return Weapon.AmType.Pistol;
            }
        }
    }

    public class Items
    {
        public static Items Instance { get; } = new Items();

        private readonly List<IngameItem> all = Enum.GetValues(typeof(IngameItem.ItType)).Cast<IngameItem.ItType>().Select(t => new IngameItem(t)).ToList();

        /// <summary>
        /// Rounds per item type. All four types have an entry, so GetAmmoValue's indexer finds any
        /// ItType; Medkit gives 0.
        /// </summary>
        private readonly Dictionary<IngameItem.ItType, int> ammoValues = new Dictionary<IngameItem.ItType, int>
        {
            { IngameItem.ItType.PistolAmmo, 24 },
            { IngameItem.ItType.ShotgunAmmo, 10 },
            { IngameItem.ItType.RifleAmmo, 60 },
            { IngameItem.ItType.Medkit, 0 },
        };

        public List<IngameItem> GetAll()
        {
            return all;
        }

        /// <summary>
        /// Rounds an item adds to the inventory.
        /// </summary>
        public int GetAmmoValue(IngameItem.ItType type)
        {
            return ammoValues[type];
        }
    }

    public class Weapon
    {
        public enum WpType { Pistol, Shotgun, Rifle, Minigun }

        public enum AmType { Pistol, Shotgun, Rifle }

        public WpType Type { get; }
        public bool EndlessAmmo { get; }
        public AmType AmmoType { get; }
        public int AmmoCapacity { get; }

        public Weapon(WpType type, bool endlessAmmo, AmType ammoType, int ammoCapacity)
        {
            Type = type;
            EndlessAmmo = endlessAmmo;
            AmmoType = ammoType;
            AmmoCapacity = ammoCapacity;
        }
    }

    public class Weapons
    {
        public static Weapons Instance { get; } = new Weapons();

        /// <summary>
        /// Only the Pistol has endless ammo. The Minigun shares Rifle ammo with the Rifle but holds
        /// 100 rounds against 30.
        /// </summary>
        private readonly List<Weapon> all = new List<Weapon>
        {
            new Weapon(Weapon.WpType.Pistol, true, Weapon.AmType.Pistol, 12),
            new Weapon(Weapon.WpType.Shotgun, false, Weapon.AmType.Shotgun, 8),
            new Weapon(Weapon.WpType.Rifle, false, Weapon.AmType.Rifle, 30),
            new Weapon(Weapon.WpType.Minigun, false, Weapon.AmType.Rifle, 100),
        };

        public List<Weapon> GetAll()
        {
            return all;
        }
    }

    /// <summary>
    /// A gold box card: Type is "mercenarie", "location", "monster", "item", "weapon" or
    /// "credits"; Id is an enum member name, a location id or a credit amount.
    /// </summary>
    public class CardInfo
    {
        public string Type { get; }
        public string Id { get; }

        public CardInfo(string type, string id)
        {
            Type = type;
            Id = id;
        }
    }

    public class Cards
    {
        public static Cards Instance { get; } = new Cards();

        /// <summary>
        /// Twelve common cards. Locations 2 to 4 are here and 5 to 10 are rare; location 1 is in
        /// neither list, since it starts unlocked.
        /// </summary>
        private readonly List<CardInfo> common = new List<CardInfo>
        {
            new CardInfo("credits", "25"),
            new CardInfo("credits", "50"),
            new CardInfo("item", "PistolAmmo"),
            new CardInfo("item", "ShotgunAmmo"),
            new CardInfo("item", "RifleAmmo"),
            new CardInfo("item", "Medkit"),
            new CardInfo("weapon", "Pistol"),
            new CardInfo("monster", "Spitter"),
            new CardInfo("monster", "Brute"),
            new CardInfo("location", "2"),
            new CardInfo("location", "3"),
            new CardInfo("location", "4"),
        };

        private readonly List<CardInfo> rare = new List<CardInfo>
        {
            new CardInfo("credits", "200"),
            new CardInfo("mercenarie", "Soldier"),
            new CardInfo("mercenarie", "Sniper"),
            new CardInfo("mercenarie", "Medic"),
            new CardInfo("weapon", "Shotgun"),
            new CardInfo("weapon", "Rifle"),
            new CardInfo("weapon", "Minigun"),
            new CardInfo("monster", "Screamer"),
            new CardInfo("location", "5"),
            new CardInfo("location", "6"),
            new CardInfo("location", "7"),
            new CardInfo("location", "8"),
            new CardInfo("location", "9"),
            new CardInfo("location", "10"),
        };

        public CardInfo GetRandomCard(bool rare)
        {
            List<CardInfo> list = rare ? this.rare : common;
            // Every entry has the same chance: 1 in 12 for common and 1 in 14 for rare, because
            // the upper bound of Range is excluded.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}

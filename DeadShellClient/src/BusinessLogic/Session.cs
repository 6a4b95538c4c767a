/*
 * Holds the raid a player is about to start. RaidData bundles the chosen location, the mercenary
 * and a list of monsters, each paired with a float. GameManager keeps one RaidData in memory until
 * InitSession replaces it.
 */
using System.Collections.Generic;

namespace DeadShell.BusinessLogic
{
    public class Pair<T1, T2>
    {
        public T1 First { get; }
        public T2 Second { get; }

        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }

    public class RaidData
    {
        public Location Location { get; }
        public Mercenarie Mercenarie { get; }
        public List<Pair<float, Monster>> Monsters { get; }

        public RaidData(Location location, Mercenarie mercenarie, List<Pair<float, Monster>> monsters)
        {
            Location = location;
            Mercenarie = mercenarie;
            Monsters = monsters;
        }
    }

    public class GameManager
    {
        public static GameManager Instance { get; } = new GameManager();

        public RaidData CurrentSession { get; private set; }

        public void InitSession(RaidData data)
        {
            // Overwrites any earlier session. Nothing here checks data for null.
            CurrentSession = data;
        }
    }
}

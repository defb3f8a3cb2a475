/*
 * Equality comparer for zombie IDs: they match through ==, and each hashes to its integer value.
 */
using System.Collections.Generic;

public class ID_ZombieComparer : IEqualityComparer<ID_Zombie>
{
	public static ID_ZombieComparer Default = new ID_ZombieComparer();
	
	bool IEqualityComparer<ID_Zombie>.Equals(ID_Zombie x, ID_Zombie y)
	{
		return x == y;
	}

	int IEqualityComparer<ID_Zombie>.GetHashCode(ID_Zombie obj)
	{
		return (int)obj;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers, for one player, which enemies have been on the side the player faces. The set only
/// grows, so once an enemy is seen it stays seen. No enemies are added while the player is
/// inactive.
/// </summary>
public class PlayerSeenEnemies
{
	public PlayerEntity player;
	HashSet<IEntity> _seenEnemies = new HashSet<IEntity>();

	public PlayerSeenEnemies(PlayerEntity player)
	{
		this.player = player;
	}

	public bool HasSeen(EnemyEntity enemy)
	{
		return _seenEnemies.Contains(enemy);
	}

	public void Update(List<EnemyEntity> enemies)
	{
		if(player.IsActive())
		{
			for(int i = 0; i < enemies.Count; i++)
			{
				UpdateSeenStatus(enemies[i]);
			}
		}
	}

	void UpdateSeenStatus(EnemyEntity enemy)
	{
		if(!_seenEnemies.Contains(enemy) && CanSee(enemy))
		{
			_seenEnemies.Add(enemy);
		}
	}

	bool CanSee(EnemyEntity enemy)
	{
		var enemyOnRight = enemy.GetPosition().x > player.GetPosition().x;
		// An enemy at exactly the same x counts as being on the left, so it is seen only while the
		// player faces left.
		return player.IsFacingRight() ? enemyOnRight : !enemyOnRight;
	}
}

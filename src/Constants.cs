/*
 * Holds the game's shared enums and the AdventuresData struct, which carries one adventure's goal,
 * text and reward.
 */
using UnityEngine;

public static class Constants
{	
	public enum GameState {
		kGameStateNotStarted,
		kGameStateStarted,
		kGameStatePaused,
		kGameStateEnded,
	}
	
	public enum PlayerState {
		kPlayerIdle,
		kPlayerDead
	}
	
	public enum CameraState {
		kCameraStarting,
		kCameraBack,
		kCameraTop,
		kCameraRotating,
	}
	
	public enum GameType {
		
		kGameTypeNormal,
		kGameTypeAdventures,
		kGameTypeBattles,
	}
	
	public enum AdventuresPanelType {
		
		kAdventuresPanelStart,
		kAdventuresPanelFailed,
		kAdventuresPanelCompleted,
	}
	
	public enum ExtraType {
		
		kExtraNone,
		kExtraMate,
	}
	
	/// <summary>
	/// targetType, killCount and totalCount are parallel arrays read at the same index. The getters
	/// return the stored arrays themselves, so changing an element changes this data.
	/// </summary>
	public struct AdventuresData {
		
		private string heading;
		private string description;
		private string winMessage;
		private EnemyType[] targetType;
		private int[] killCount;
		private int[] totalCount;
		private int bonusValue;
		private ExtraType extraType;
		private int extraCount;
		
		/// <summary>
		/// The argument order differs from the field order. Kill counts and bonus come before
		/// target types, and total counts come near the end.
		/// </summary>
		public AdventuresData(string heading, string description,
		                      int[] killCount, int bonusValue, 
		                      EnemyType[] targetType, ExtraType extraType, 
		                      int extraCount, int [] totalCount, string winMessage) {
			this.heading = heading;
			this.description = description;
			this.killCount = killCount;
			this.bonusValue = bonusValue;
			this.targetType = targetType;
			this.extraType = extraType;
			this.extraCount = extraCount;
			this.totalCount = totalCount;
			this.winMessage = winMessage;
		}
		
		public string Heading() {
			return this.heading;
		}
		
		public string Description() {
			return this.description;
		}
		
		public string WinMessage() {
			return this.winMessage;
		}
		
		public int[] KillCount() {
			return this.killCount;
		}
		
		public int[] TotalCount() {
			return this.totalCount;
		}
		
		public int BonusValue () {
			return this.bonusValue;
		}
		
		public EnemyType[] TargetType() {
			return this.targetType;
		}
		
		public ExtraType Extra() {
			return this.extraType;
		}
		
		public int ExtraCount() {
			return this.extraCount;
		}
	}
	
	/// <summary>
	/// Bear through Sheep have the underlying values 1 to 10, which is the range
	/// Controller.GetTotalKills sums over.
	/// </summary>
	public enum EnemyType {
		kEnemyNone,
		kEnemyBear,
		kEnemySnake,
		kEnemyWolf,
		kEnemyOwl,
		kEnemyFox,
		kEnemyRabbit,
		kEnemyPuma,
		kEnemyGoat,
		kEnemyChicken,
		kEnemySheep,
	}
	
	public enum EnemyState {
		kEnemyFree,
		kEnemyIdle,
		kEnemyRunning,
		kEnemyDead,
		kEnemyChangingDirection,
		kEnemyAttacking
	}
}

/*
 * Holds a wave number, an enemy count and three speeds, all as ints, so a fractional speed must be
 * converted before construction. The constructor only copies each argument into its public field.
 */
namespace ServerData
{
	public class ProgressionDetail {
		
		public int waves;
		
		public int noOfEnemies;
		
		public int spearmenSpeedInUnits;
		
		public int cannoneerProjectileSpeed;
		
		public int dragonFireballSpeedInUnits;
		
		public ProgressionDetail(int waves, int noOfEnemies, int spearmenSpeedInUnits, int cannoneerProjectileSpeed, int dragonFireballSpeedInUnits) {
			this.waves = waves;
			this.noOfEnemies = noOfEnemies;
			this.spearmenSpeedInUnits = spearmenSpeedInUnits;
			this.cannoneerProjectileSpeed = cannoneerProjectileSpeed;
			this.dragonFireballSpeedInUnits = dragonFireballSpeedInUnits;
		}
			
	}
}

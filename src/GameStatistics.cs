/*
 * Holds game counters as public fields, each starting at zero, with no behavior of its own.
 */
namespace AvatarWorkOut {
    public class GameStatistics {
        public int _missilesUsed = 0, _hitsOnTarget = 0, _hitsTaken = 0;
        public int _pointsEarned = 0,_totalPoints = 0, _facilityHits = 0;
        public int _groundDefenceHits = 0,_droneHits = 0;
        public int _medalsEarnedInChapter = 0;
                               
        public GameStatistics() {}
    }
}

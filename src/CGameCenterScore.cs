/*
 * Plain holder for one leaderboard entry copied from either backend.
 */
using UnityEngine;

public class CGameCenterScore
{
        public  int rank;
        public long score;
        public string playerId;
        public string leaderboardId;
}

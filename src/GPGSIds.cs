/*
 * Compile-time string constants naming the game's achievements and its best-score leaderboard,
 * passed to the game service as identifiers. MainMenu passes achievement_collector to
 * gameService.UnlockAchievement once more than 14 balls are unlocked. Because these are const,
 * callers compile the values in.
 */
using UnityEngine;

public static class GPGSIds
{
  public const string achievement_100_points = "ACHIEVEMENT_100_POINTS_ID";

  public const string achievement_500_points = "ACHIEVEMENT_500_POINTS_ID";

  public const string achievement_5_perfect_landings = "ACHIEVEMENT_5_PERFECT_LANDINGS_ID";

  public const string achievement_20_perfect_landings = "ACHIEVEMENT_20_PERFECT_LANDINGS_ID";

  public const string achievement_10_perfect_landings = "ACHIEVEMENT_10_PERFECT_LANDINGS_ID";

  public const string achievement_15_perfect_landings = "ACHIEVEMENT_15_PERFECT_LANDINGS_ID";

  public const string achievement_1000_points = "ACHIEVEMENT_1000_POINTS_ID";

  public const string achievement_collector = "ACHIEVEMENT_COLLECTOR_ID";

  public const string achievement_50_points = "ACHIEVEMENT_50_POINTS_ID";

  public const string leaderboard_best_score = "LEADERBOARD_BEST_SCORE_ID";
}

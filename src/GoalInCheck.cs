using UnityEngine;

/// <summary>
/// Sits on each stage's goal and counts the player's score.
/// </summary>
public class GoalInCheck : MonoBehaviour
{
    public int Score;

    /// <summary>
    /// Each ball that enters the goal counts one.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        Score++;
    }
}

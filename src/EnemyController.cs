/// <summary>
/// Builds the enemy spawners for GameController; the spawning itself is pUpController.createSpawner.
/// </summary>
public class EnemyController : pUpController
{
}

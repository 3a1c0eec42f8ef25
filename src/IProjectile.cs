/// <summary>
/// Marks projectiles (bullets, lightning, chains).
/// </summary>
public interface IProjectile {
}

public partial class Rotate
{
    // Seconds between two turns of LaunchProjectile.
    public float times = 1f;
}

public class NoOutlineBullet : Bullet {
	public override bool HasWarningOutline() {
		// This DOES skip checking base.
		return false;
	}
}

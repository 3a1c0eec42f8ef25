/// <summary>
/// Flips the form when it faces away from x = 0.
/// </summary>
public class FaceCenterAction : BaseChangeFacingAction
{
	protected override bool ShouldFlip()
	{
        return _form.IsFacingRight() ? _form.GetPosition().x > 0 : _form.GetPosition().x < 0;
	} 
}

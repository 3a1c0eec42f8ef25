/// <summary>
/// Eight directions plus Neutral, named by forward and back rather than left and right.
/// </summary>
public enum Direction{
    Neutral, Up, UpForward, Forward, DownForward, Down, DownBack, Back, UpBack
}

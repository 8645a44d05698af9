// Stand-in for TalkingData's TDGAAccount (the analytics account); it keeps what it is told.
public class TDGAAccount
{
    private int level;

    public void SetLevel(int level)
    {
        this.level = level;
    }
}

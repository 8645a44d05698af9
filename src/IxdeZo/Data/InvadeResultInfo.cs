// The outcome of an invasion fight, kept until the result popup shows it.
namespace IxdeZo.Data
{
    public class InvadeResultInfo
    {
        public bool IsDefend;
        public bool IsWin;
        public int MyScore;
        public int DeltaScore;
        public int EnemyScore;

        public void Init(bool isDefend, bool isWin, int myScore, int deltaScore, int enemyScore)
        {
            IsDefend = isDefend;
            IsWin = isWin;
            MyScore = myScore;
            DeltaScore = deltaScore;
            EnemyScore = enemyScore;
        }
    }
}

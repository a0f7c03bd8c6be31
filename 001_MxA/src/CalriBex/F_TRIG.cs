/*
 * Set CLK, then call OnCycle once per cycle; Q holds for that cycle.
 */
namespace CalriBex
{
    //ネガティブフランクのシミュレート
    public class F_TRIG
    {
        //1サイクル前の状態
        bool M;

        //入力信号
        public bool CLK
        {
            private get;
            set;
        }

        //トリガの出力信号
        public bool Q
        {
            get;
            private set;
        }

        public void OnCycle()
        {
            // M starts false, so a first call with CLK false also sets Q.
            Q = !CLK && !M;
            M = !CLK;
        }
    }
}

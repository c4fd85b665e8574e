/*
 * Declares parallel arrays for up to 256 enemies: counter, position, type, hp, two type codes and
 * speed; the class loads nothing itself.
 */
using DxLibDLL;

//敵キャラクターのデータ



namespace Gardener
{
    class Enemy_order : Database
    {
        const int order_max = 256;

        public int[] cnt = new int[order_max];

        public double[] x = new double[order_max];
        public double[] y = new double[order_max];

        public int[] en_type = new int[order_max];//enemytype

        public int[] hp = new int[order_max];

        public int[] bl_type = new int[order_max];
        public int[] sh_type = new int[order_max];
        //----
        public double[] speed = new double[order_max];
        //----
    }//Class Enemy_order
}

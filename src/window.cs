/*
 * Keeps slide counters for up to 256 text windows and computes each window's y position as it
 * slides in from, or out to, y 480. id_search claims a slot, and Pop_up or Hide is then called
 * each frame with that id, first with _start true to reset the counter, returning -1 once the
 * slide completes.
 */
using System;
using DxLibDLL;



namespace Gardener
{
    //テキストウィンドウの出し入れ
    internal class window
    {
        public window()
        {
            this.counter = new int[Window_max];
            this.exist = new bool[Window_max];
        }

        private int[] counter;
        private bool[] exist;
        private const int window_y = 480;
        private const int Window_max = 256;

        public int id_search()
        {
            int id = 0;

            // Returns the first free slot and marks it used; when all 256 are taken the loop ends
            // and 256 is returned.
            for (id = 0; id < Window_max; id++)
            {
                if (!this.exist[id])
                {
                    this.exist[id] = true;
                    break;
                }
            }

            return id;
        }

        //テキストウィンドウポップアップ
        public int Pop_up(int _end, int _position, bool _start, int _id)
        {
            int wp = _position;

            if (_start)
            {
                this.counter[_id] = 0;
                wp = window_y;
            }
            else
            {
                // Eases from 480 to _position along a cosine curve; _end 10, _position 320 and
                // counter 5 give 320 + 160 * cos(pi/4), about 433.
                double th = Math.PI / 2 * this.counter[_id] / _end;
                wp = (int)(_position + (window_y - _position) * Math.Cos(th));

                if (this.counter[_id] == _end)
                {
                    return -1;
                }
            }

            this.counter[_id]++;

            return wp;
        }

        //テキストウィンドウ隠蔽
        public int Hide(int _end, int _position, bool _start, int _id)
        {
            int wp = _position;

            if (_start)
            {
                this.counter[_id] = 0;
                wp = _position;
            }
            else
            {
                // The reverse of Pop_up using sine, moving from _position to 480.
                double sh = Math.PI / 2 * this.counter[_id] / _end;
                wp = (int)(_position + (window_y - _position) * Math.Sin(sh));

                if (this.counter[_id] == _end)
                {
                    return -1;
                }
            }

            this.counter[_id]++;

            return wp;
        }
    }
}

/*
 * Loads the current room's boss event script when a boss exists and, if it loads, sets flags that
 * halt player control.
 */
namespace Gardener
{
	partial class Garden
	{
		//Bossイベントの実行
		void Action_boss_beatdown()
		{
			//Bossが存在しない
			if (boss_num == 0) return;

			//Bossイベントのロード
			string eveorder = stage_id + "/" + stage_room + "_boss";

			event_run = ev_data.event_load(area_name[area_cursor], eveorder);

			if(event_run == true) { 
				event_read = true;
				key_wait = false;
				boss_event = true;
				control_stop = true;
			}
		}
	}
}

/*
 * Four Database subclasses hold stage graphics data. grafic_data keeps background images by name
 * and loads mapchip sets, and effect_data reads effect.csv sheet definitions and then a key-frame
 * table per effect. gimic_data and material_data read property rows from gimic.csv and
 * material.csv into parallel arrays indexed by csv row minus one and load their sheets from the
 * character directory. material_data also reads recipes from craft.csv. Each instance writes its
 * own inherited name, handle and strings.
 */
using System;
using DxLibDLL;


namespace Gardener {
	class grafic_data : Database {
	

		/// <summary>
		/// Stays null until grafics_load assigns it, so grafics_load must run before
		/// background_load.
		/// </summary>
		public int[] background;

		/// <summary>
		/// Width and height of each background, read with GetGraphSize.
		/// </summary>
		public int[] bg_weigh = new int[256];
    	public int[] bg_hight = new int[256];


		public string[] background_name = new string[256];

		public int[,] 	mapchip = new int[256,256];

		//背景画像一覧読み込み
		public void grafics_load() {

			background = Grafics.load_grafics(background_name,"background/");

			// Reads sizes up to the first empty name.
			for(int i = 0; background_name[i] != null; i++)
			{
				DX.GetGraphSize(background[i],out bg_weigh[i],out bg_hight[i]);
			}

		}

		//背景画像一つを読み込む
		public int background_load(string name){
			// Returns the slot of the named background and loads it into the first empty slot if
			// it is new. For example, with slot 0 named "a.png" and slot 1 empty, "b.png" loads
			// into slot 1 and returns 1, and a second call finds it there. If every slot holds
			// another name, nothing loads and 0 is returned.
			string file_name = "data/background/";
			int handle_num = 0;
			for(int i = 0;i < background_name.Length; i++)
			{
				if(background_name[i] == null) {
					background[i] = DX.LoadGraph( file_name + name );
					DX.GetGraphSize(background[i],out bg_weigh[i],out bg_hight[i]);
					background_name[i] = name;
					handle_num = i;
					break;
				}else if(background_name[i] == name)
				{
					handle_num = i;
					break;
				}
			}//for()
			return handle_num;
		}

		//マップチップの読み込み

		public void mapchip_load(string[] mapchip_name) {

			mapchip = Grafics.Load_grafics(mapchip_name,"mapchip/",32,32,16,16);

		}

	}//class


	//エフェクトデータ

	class effect_data : Database {


		public int[,] effect;

		const short Effect_max = 256;

		public int[] div_x = new int[256];
		public int[] div_y = new int[256];
        public int[] center_x = new int[256];
        public int[] center_y = new int[256];

		/// <summary>
		/// Number of key frames stored per effect, which is also the next free frame slot; it is
		/// not reset, so repeated loads keep adding frames.
		/// </summary>
		public int[] number = new int[256];

		const short ef_token = 64;
		public int[,] key_flame = new int[256,ef_token];
		public int[] end_flame = new int[256];
		public int[,] grafic_id = new int[256,ef_token];

		// effect.csv のデータを読み込む関数
		public void effect_load(){

		//主ロード

			strings = Load_database ("data/database/effect.csv");

			// Stops at the first blank line, read as "".
			for(int i = 1; i < database_max; i++) {
				
				if(strings [i, 0] == "") {
					break;
				}

				name [i - 1] = strings [i, 0];
				div_x [i - 1] = Convert.ToInt32 (strings [i, 1]);
				div_y [i - 1] = Convert.ToInt32 (strings [i, 2]);
				center_x [i - 1] = Convert.ToInt32 (strings [i, 3]);
				center_y [i - 1] = Convert.ToInt32 (strings [i, 4]);
				

			}
				
			effect = Grafics.Load_grafics (name,"effect/",div_x,div_y,center_x,center_y);
				

		}//effect_load();

		//名前わけ(int)
		//エフェクト画像を呼び出す際に
		//それを必要とする時に呼び先の指示
		public int effect_name_convert(string _name){
			// Linear search; -1 means no effect has that name.
			int name_num = -1;

			for(int i = 0; i<database_max;i++){
				if(_name == name[i]) {
					name_num = i;
					break;
				}
			}
			return name_num;
		}

		/// <summary>
		/// Each row adds a key frame to the effect named in column 0; an "end" graphic sets the
		/// total length instead. Rows for an unknown effect name give -1 and are skipped.
		/// </summary>
		public void effect_dataload(){

			//アニメーションデータ読み込み

			file_name = "data/database/animation/effect.csv";
			long filecheck = DX.FileRead_size(file_name);
			if(filecheck == -1) return;
			strings = Load_database (file_name);

			int i;

			int ef_num;

			for(i = 1; i < database_max; i++) {
				if(strings [i, 0] == null) return ;
				ef_num = effect_name_convert(strings [i, 0]);
				if(ef_num == -1) continue;
				// The frame is written at the next slot even for an "end" row, but number only
				// advances for graphic rows. For example, spark,0,3 then spark,4,4 then
				// spark,8,end give two frames, an end frame of 8, and slot 2 holding 8 until a
				// later row overwrites it.
				key_flame[ef_num,number[ef_num]] = Convert.ToInt32 (strings [i, 1]);
				if(strings[i,2] == "end"){
					end_flame[ef_num] = Convert.ToInt32 (strings [i, 1]);
				}else {
					grafic_id [ef_num,number[ef_num]] = Convert.ToInt32 (strings [i, 2]);
					number[ef_num]++;
				}
			}//for()
		}
	}//effect_data

	//ギミックデータベース
	class gimic_data : Database {

		#region データベース
		const int Gimic_max = 256;

		public int[] chip_id = new int[256];

		public int[] div_x = new int[256];
		public int[] div_y = new int[256];

		public int[] center_x = new int[256];
		public int[] center_y = new int[256];

		public int[] col_x = new int[256];
		public int[] col_y = new int[256];

		public bool[] unbreakable = new bool[256];
		public bool[] untakable = new bool[256];
		public bool[] gravity = new bool[256];
		public bool[] ride = new bool[256];

		public int[] respone = new int[256];
		public int[] anima_num = new int[256];


		// gimic.csv のデータを読み込む関数
		public void gimic_graficload(){
		
			strings = Load_database ("data/database/gimic.csv");

			// Columns: name, split x and y, center x and y, collision x and y, four flags, respawn
			// value and animation count. Convert.ToBoolean accepts only "True" or "False" in any
			// case; other text throws.
			for(int i = 1; i < database_max; i++) {
				
				if(strings [i, 0] == "") {
					break;
				}

				name [i - 1] = strings [i, 0];
				div_x [i - 1] = Convert.ToInt32 (strings [i, 1]);
				div_y [i - 1] = Convert.ToInt32 (strings [i, 2]);
				center_x [i - 1] = Convert.ToInt32 (strings [i, 3]);
				center_y [i - 1] = Convert.ToInt32 (strings [i, 4]);
				
				col_x [i - 1] = Convert.ToInt32 (strings [i, 5]);
				col_y [i - 1] = Convert.ToInt32 (strings [i, 6]);

				unbreakable [i - 1] = Convert.ToBoolean (strings [i, 7]);
				untakable [i - 1] = Convert.ToBoolean (strings [i, 8]);
				gravity [i - 1] = Convert.ToBoolean (strings [i, 9]);

				ride [i - 1] = Convert.ToBoolean (strings [i, 10]);
				respone [i - 1] = Convert.ToInt32 (strings [i, 11]);
				anima_num[i - 1] = Convert.ToInt32(strings[i,12]);
			}

			// Gimmick sheets load from the character directory like the player sheets.
			handle = Grafics.Load_grafics (name,"character/",div_x,div_y,center_x,center_y);

		}//gimic_graficload();

		#endregion
	}//Class Gimic_data


	class material_data : Database {

		const int Material_max = 256;

		public int[] chip_id = new int[256];

		public int[] div_x = new int[256];
		public int[] div_y = new int[256];

		public int[] center_x = new int[256];
		public int[] center_y = new int[256];

		public int[] col_x = new int[256];
		public int[] col_y = new int[256];

		public bool[] unbreakable = new bool[256];
		
		public int[] anima_num = new int[256];


		// material.csv のデータを読み込む関数
		public void Material_graficload(){
		
			// Uses the same first seven columns as gimic.csv.
			strings = Load_database ("data/database/material.csv");

			for(int i = 1; i < database_max; i++) {
				
				if(strings [i, 0] == "") {
					break;
				}

				name [i - 1] = strings [i, 0];
				div_x [i - 1] = Convert.ToInt32 (strings [i, 1]);
				div_y [i - 1] = Convert.ToInt32 (strings [i, 2]);
				center_x [i - 1] = Convert.ToInt32 (strings [i, 3]);
				center_y [i - 1] = Convert.ToInt32 (strings [i, 4]);
				
				col_x [i - 1] = Convert.ToInt32 (strings [i, 5]);
				col_y [i - 1] = Convert.ToInt32 (strings [i, 6]);

			}

			handle = Grafics.Load_grafics (name,"character/",div_x,div_y,center_x,center_y);

		}//Material_graficload();

		//クラフトデータ
		public int[] craft_type = new int[256];
		public int[] craft_id = new int[256];

		/// <summary>
		/// Up to 8 material and count pairs per recipe.
		/// </summary>
		public int[,] craft_material = new int[256,8];
		public int[,] craft_matnum = new int[256,8];

		// craft.csv のデータを読み込む
		public void Craft_dataload(){
		
			// Reads all 255 rows; rows past the file's end are null and convert to 0, but a blank
			// line gives "" and makes the conversions throw. For example, the row "1,5,10,2,11,3"
			// gives type 1, id 5, materials 10 and 11, and counts 2 and 3.
			strings = Load_database ("data/database/craft.csv");

			for(int i = 1; i < database_max; i++) {

				//クラフト情報
				craft_type [i - 1] = Convert.ToInt32 (strings [i, 0]);
				craft_id [i - 1] = Convert.ToInt32 (strings [i, 1]);

				//クラフト素材
				
				for(int j = 1 ; j <= craft_material.GetLength(1) ; j++){
					// Pairs start at column 2, with the material in the even column and its count
					// in the next; the first null material column ends the recipe.
					if( strings[ i , j*2 ] == null) break;	
					
					craft_material [i - 1, j - 1] = Convert.ToInt32 (strings [i, j*2]);
					craft_matnum [i - 1, j - 1] = Convert.ToInt32 (strings [i, j*2+1]);

				}
			
			}
		}//Craft_dataload()

	}//Class Material_data

}

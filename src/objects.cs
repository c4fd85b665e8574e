/*
 * Holds every per-object property as its own public array indexed by slot number, so slot i of
 * each array belongs to the same object. Every array has object_max (256) entries, so valid slots
 * run from 0 to 255. Subclasses add their own arrays with limits of 256, which keeps them aligned
 * with these slots. Until assigned, slots hold false, 0, 0.0, or null for the string arrays. Any
 * code holding an instance can read or change any slot directly.
 */
namespace Gardener
{
    public class objects
    {
        // オブジェクト最大数
        public const int object_max = 256;

        // オブジェクト構造体
        public bool[] exist = new bool[object_max];     // 存在情報
        /// <summary>
        /// element is an int for each slot; it gets no bound or meaning from this class.
        /// </summary>
        public int[] element = new int[object_max];     // 内部情報
        /// <summary>
        /// Positions are doubles, so fractional coordinates are kept between updates rather than
        /// rounded to whole pixels.
        /// </summary>
        public double[] x = new double[object_max];     // x座標
        public double[] y = new double[object_max];     // y座標
        /// <summary>
        /// vx and vy are doubles like x and y, so per-frame speeds can be fractional.
        /// </summary>
        public double[] vx = new double[object_max];    // x移動速度
        public double[] vy = new double[object_max];    // y移動速度
        public int[] stat = new int[object_max];        // 現在の状態
        public int[] mode = new int[object_max];        // 行動パターン
        public bool[] modechange = new bool[object_max];// モードチェンジ
        public bool[] in_water = new bool[object_max];  // 水の中にいるか
        public int[] take_id = new int[object_max];     // 持っているid
        public int[] carried  = new int[object_max];    // 拾われたidを格納
        public bool[] land = new bool[object_max];      // 地面に足が付いているか
        public bool[] landing = new bool[object_max];   // 着きたてを知るためのフラグ 
        public bool[] gravity = new bool[object_max];   // 重力の影響を受ける
        /// <summary>
        /// flict is a bool flag for mirrored drawing, kept separate from direct, which stores
        /// facing as an int.
        /// </summary>
        public bool[] flict = new bool[object_max];     // 左右反転描画
        public int[] jumpcnt = new int[object_max];     // ジャンプ入力のカウント
        public int[] slidecnt = new int[object_max];    // スライド入力のカウント
        public int[] stepcnt = new int[object_max];     // 地面を蹴った入力のカウント
        public int[] dashcnt = new int[object_max];     // ダッシュ入力のカウント
        public int[] flycnt = new int[object_max];      // 上昇入力のカウント
        public int[] pratform_cnt = new int[object_max];// プラットフォームを抜ける時間
        public int[] atkcnt = new int[object_max];      // 攻撃入力のカウント
        public int[] dmgcnt = new int[object_max];      // ダメージ入力のカウント
        public int[] gimcnt = new int[object_max];      // ギミック入力のカウント
        public bool[] jumpflag = new bool[object_max];  // ジャンプの権利
        /// <summary>
        /// A short, so the jump count is limited to -32768 through 32767.
        /// </summary>
        public short[] jump_num = new short[object_max];// ジャンプの回数
        public int[] wallflag = new int[object_max];    // ウォールジャンプの権利
        public bool[] pratform_down = new bool[object_max]; // プラットフォームを抜ける
        public int[] dashflame = new int[object_max];   // ダッシュが出来るまでの時間
        public int[] atkflame = new int[object_max];    // 攻撃が出来るまでの時間
        public bool[] function = new bool[object_max];  // 特殊行動するか
        public int[] func_num = new int[object_max];    // 描画何枚目に攻撃判定付けるか
        /// <summary>
        /// svx, svy and s_hit_id at the same index belong together: a stored speed pair and the id
        /// it came from.
        /// </summary>
        public double[] svx = new double[object_max];   // ストック移動速度
        public double[] svy = new double[object_max];   // ストック移動速度
        public int[] s_hit_id = new int[object_max];    // 誰の速度か？
        public double[] fvx = new double[object_max];   // walkstep設定速度
        public double[] fvy = new double[object_max];   // walkstep設定速度
        public bool[] ride = new bool[object_max];      // 誰かが自分に乗っているか
        public bool[] riding = new bool[object_max];    // 誰かに乗っているか
        public int[] ride_id = new int[object_max];     // 乗られているid
        public bool[] invinsible = new bool[object_max];// 無敵状態
        public bool[] gimicrun = new bool[object_max];  // ギミックランダムオーダー
        /// <summary>
        /// dmg_count, inv_count and inv_limit are shorts; the invincibility count and limit form a
        /// pair for the same slot.
        /// </summary>
        public short[] dmg_count = new short[object_max];// 一瞬止めるカウント
        public short[] inv_count = new short[object_max];// 無敵状態のカウント
        public short[] inv_limit = new short[object_max];// 無敵状態のリミット
        public bool[] control_stop = new bool[object_max]; // コントロールを止める
        /// <summary>
        /// Paired with control_limit at the same index; both are shorts.
        /// </summary>
        public short[] control_count = new short[object_max];// コントロールを止める時間のカウント
        public short[] control_limit = new short[object_max];// コントロールを止める時間のリミット
        public double[] rvx = new double[object_max];   // ライダーの速度
        public double[] rvy = new double[object_max];   // ライダーの速度
        public double[] el_vx = new double[object_max]; // エレベーターの速度
        public double[] el_vy = new double[object_max]; // エレベーターの速度
        public bool[] collide = new bool[object_max];   // 攻撃判定が当たったか
        public double[] col_x = new double[object_max]; // 攻撃判定シフトx
        public double[] col_y = new double[object_max]; // 攻撃判定シフトy
        public bool[] hit_check = new bool[object_max]; // シフトをリセットしたか
        public double[] hit_x = new double[object_max]; // 攻撃判定シフトx情報
        public double[] hit_y = new double[object_max]; // 攻撃判定シフトy情報
        /// <summary>
        /// Stored as an int rather than a bool, with 0 and 1 as the values named in its comment.
        /// </summary>
        public int[] direct = new int[object_max];      // 右を向いているか、0/右   1/左
        public int[] type = new int[object_max];        // オブジェクトの種類
        public int[] chara_id = new int[object_max];    // キャラIDの登録用
        public int[] handle = new int[object_max];      // 画像ハンドル
        public int[] anima_id = new int[object_max];    // アニメデータ情報
        public int[] anima_num = new int[object_max];   // アニメ内ナンバー
        public int[] anima_stat = new int[object_max];  // 現在のアニメステート
        public int[] anima_type = new int[object_max];  // エフェクトと同じ
        public int[] anima_spd = new int[object_max];   // 表示速度
        public bool[] anima_grafixed = new bool[object_max];// 画像取得の情報一括取得を完了しているか
        public bool[] fase = new bool[object_max];      // 黄色く点滅するか
        public int[] fase_type = new int[object_max];   // 点滅する種類
        public int[] fase_count = new int[object_max];  // 点滅のカウント
        /// <summary>
        /// Afterimage offsets are ints, unlike the double x and y coordinates.
        /// </summary>
        public int[] fase_x = new int[object_max];      // 残像効果x
        public int[] fase_y = new int[object_max];      // 残像効果y
        public int[] f_handle = new int[object_max];    // ファイルハンドル登録　キャラ別
        public int[] flame = new int[object_max];       // 描画カウントを保持する
        public int[] g_id = new int[object_max];        // グラフィックId
        /// <summary>
        /// String arrays such as this one start as null in every slot until a name is assigned.
        /// </summary>
        public string[] g_name = new string[object_max];// グラフィックName
        public int[] child_ef = new int[object_max];    // エネミー生成したエフェクトを格納
        public int[] turn_graf = new int[object_max];   // 画像切り替え
        /// <summary>
        /// Whatever is stored here lives in the array slot itself, so slot i and id[i] are separate
        /// values.
        /// </summary>
        public int[] id = new int[object_max];          // ID  0..自分自身　ID_max-1;
        public int[] hp = new int[object_max];          // 体力
        public int[] power = new int[object_max];       // 攻撃力
        public int[] wait = new int[object_max];        // ウェイトを掛ける
        public bool[] moving = new bool[object_max];    // 移動実何中か
        /// <summary>
        /// Null in every slot until a movement type name is stored.
        /// </summary>
        public string[] move_type = new string[object_max];    // steplineなどの移動方法の指定
        public double[] move_x = new double[object_max];       // 平面座標のx初期位置
        public double[] move_y = new double[object_max];       // 平面座標のy初期位置
        public double[] move_ivx = new double[object_max];     // lineで初速度を使うか
        public double[] move_ivy = new double[object_max];     // lineで初速度を使うか
        public double[] move_acx = new double[object_max];     // 加速度x
        public double[] move_acy = new double[object_max];     // 加速度y
        public double[] move_stx = new double[object_max];     // 動くx幅
        public double[] move_sty = new double[object_max];     // 動くy幅
        public double[] move_enx = new double[object_max];     // 動き終わったx位置
        public double[] move_eny = new double[object_max];     // 動き終わったy位置
        /// <summary>
        /// move_count and move_endf are ints for each slot, set independently of the move_
        /// coordinate fields.
        /// </summary>
        public int[] move_count = new int[object_max];         // 動きのカウンター
        public int[] move_endf = new int[object_max];          // 動きのリミットにたどり着いているか
        public double[] move_angle = new double[object_max];   // 回転運動のテーマ角度
        public double[] move_sang = new double[object_max];    // サインカーブのテーマ角度
        public double[] move_radius = new double[object_max];  // 動く幅。半径
        public string[] shot_type = new string[object_max];    // ノーマル・ランダム・rolingの攻撃指定
        public int[] shot_num = new int[object_max];       // 攻撃間隔
        /// <summary>
        /// Only 0, 1 and 2 are named in its comment, and nothing in this class limits the stored
        /// value to them.
        /// </summary>
        public int[] shot_rect = new int[object_max];      // ショット判定四角　0..円　1..矩形　2..線
        /// <summary>
        /// A double; its unit is not fixed by this class.
        /// </summary>
        public double[] shot_ang = new double[object_max]; // 射角度（ｙを反転させて左右対象で始まることに注意）
        public double[] shot_speed = new double[object_max];// ショット速度
        /// <summary>
        /// shot_graf, shot_div, shot_blend and shot_blpal are shorts, each limited to the 16-bit
        /// signed range.
        /// </summary>
        public short[] shot_graf = new short[object_max];   // ショット画像指定
        public short[] shot_div = new short[object_max];    // ショット総分割数
        public short[] shot_blend = new short[object_max];  // ショットブレンド方法
        public short[] shot_blpal = new short[object_max];  // ショットブレンド割合
        public int[] line = new int[object_max];            // ラインエフェクトを引いているか
        /// <summary>
        /// bright_r, bright_g and bright_b are ints with no range enforced by this class.
        /// </summary>
        public int[] bright_r = new int[object_max];        // 発光助成分のr
        public int[] bright_g = new int[object_max];        // 発光助成分のg
        public int[] bright_b = new int[object_max];        // 発光助成分のb
        public int[] close_dir = new int[object_max];       // プレイヤーを見た方向を指定
        public int[] con_time = new int[object_max];        // 今のモードが続く時間
        public int[] rutain_count = new int[object_max];    // ルーチンカウントの進行
        public int[] rutain_wait = new int[object_max];     // 進行を停止する時間
        public bool[] action_excute = new bool[object_max]; // アクション動作フラグ
        public int[] event_id = new int[object_max];        // どのイベントか
        /// <summary>
        /// trigger_key is a short, while im_hitkey and im_trgger below are bytes limited to 0
        /// through 255.
        /// </summary>
        public short[] trigger_key = new short[object_max]; // 反応するキー
        public bool[] no_grafic = new bool[object_max];     // 描画しない（プログラムの処理には関わる）
        public bool[] event_order = new bool[object_max];   // オーダーが終了しているか
        public bool[] fukidashi_pop = new bool[object_max]; // ふきだし内部処理
        public short[] fukidashi = new short[object_max];   // ふきだし処理
        public int[] fuki_graf = new int[object_max];       // ふきだし画像処理
        public short[] fuki_count = new short[object_max];  // ふきだし出現と消失
        public int[] illust = new int[object_max];          // イラスト画像指定
        public short[] illust_cnt = new short[object_max];  // イラスト画像移動カウント
        public bool[] illust_show = new bool[object_max];   // イラストを表示する
        public bool[] Boss = new bool[object_max];          // ボスに触れるかどうか
        public bool[] program = new bool[object_max];       // ひらがなプログラム構文
        public int[] order_line = new int[object_max];      // オーダー構文行列
        /// <summary>
        /// Null until an order name is assigned to the slot.
        /// </summary>
        public string[] order_name = new string[object_max];// オーダー名称
        public int[] order_actid = new int[object_max];     // 実行中のオーダー名称格納
        public int[] attack_stat = new int[object_max];     // 攻撃中のステータス
        public bool[] walking = new bool[object_max];       // プログラムウォーキング実行中   
        public int[] spone_id = new int[object_max];        // スポーンIDのキー保存
        /// <summary>
        /// A byte, so values from 0 to 255 fit.
        /// </summary>
        public byte[] im_hitkey = new byte[object_max];     // 反応するキー
        public byte[] im_trgger = new byte[object_max];     // 反応するトリガー
        public bool[] crafting = new bool[object_max];      // クリエイトしたか
        public int[] think_fade = new int[object_max];       // 思考顔画像フェードイン


    }
}

/*
 * Static lookup tables: localized UI text keyed by an integer code with Korean, English and
 * Japanese columns, and the artifact definitions. Init fills both, and it has to run before
 * getText or CCommon.GetArtifactValue is used. getText then picks the column for CCommon.language.
 */
using System.Collections.Generic;

public class CDataBase {
	static Dictionary<int, string[]> text = new Dictionary<int, string[]>();
	public static List<CArtifactData> artifact = new List<CArtifactData>();

	/// <summary>
	/// Assigning through the indexer lets a repeated code replace the earlier entry instead of
	/// throwing, so Init can run more than once.
	/// </summary>
	static void T(int code, string ko, string en, string ja) {
		text[code] = new string[] {ko, en, ja};
	}

	/// <summary>
	/// The description text code is always six after the name code, so the price artifact uses 123
	/// for its name and 129 for its description.
	/// </summary>
	static void A(string id, int code, int icon, float value, string unit, int maxLevel) {
		artifact.Add(new CArtifactData { id = id, nameTextCode = code, descTextCode = code + 6, iconIdx = icon, value = value, unit = unit, maxLevel = maxLevel });
	}

	/// <summary>
	/// Codes are not contiguous; only codes registered here can be looked up.
	/// </summary>
	public static void Init() {
		T(2, "과도한 게임 이용은 정상적인 일상생활에 지장을 줄 수 있습니다.", "Excessive gaming may interfere with your daily life.", "ゲームのやりすぎは日常生活に支障をきたす恐れがあります。");
		T(3, "스테이지", "STAGE", "ステージ");
		T(4, "던전", "DUNGEON", "ダンジョン");
		T(5, "순위표", "Leaderboard", "ランキング");
		T(6, "내 기록", "My Record", "自分の記録");
		T(7, "순위", "Rank", "順位");
		T(8, "점수", "Score", "スコア");
		T(9, "주간", "Weekly", "週間");
		T(10, "전체", "All Time", "全期間");
		T(11, "시작", "Start", "スタート");
		T(12, "쉬움", "Easy", "イージー");
		T(13, "어려움", "Hard", "ハード");
		T(14, "지옥", "Hell", "ヘル");
		T(16, "초록 평원", "Green Plains", "緑の平原");
		T(17, "깊은 숲", "Deep Forest", "深い森");
		T(18, "바위 언덕", "Rocky Hills", "岩の丘");
		T(19, "모래 사막", "Sand Desert", "砂の砂漠");
		T(20, "야수의 계곡", "Beast Valley", "獣の谷");
		T(21, "저주받은 묘지", "Cursed Graveyard", "呪われた墓地");
		T(22, "얼어붙은 봉우리", "Frozen Peaks", "凍てつく峰");
		T(23, "어둠의 성", "Dark Castle", "闇の城");
		T(24, "용암 동굴", "Lava Cave", "溶岩の洞窟");
		T(25, "하늘 유적", "Sky Ruins", "天空の遺跡");
		T(26, "마계의 문", "Demon Gate", "魔界の門");
		T(27, "혼돈의 왕좌", "Throne of Chaos", "混沌の玉座");
		T(28, "영웅", "Hero", "ヒーロー");
		T(29, "스킬", "Skill", "スキル");
		T(30, "강화", "Upgrade", "強化");
		T(31, "유물", "Artifact", "アーティファクト");
		T(32, "상점", "Shop", "ショップ");
		T(33, "강화", "Upgrade", "強化");
		T(34, "획득", "Unlock", "解放");
		T(42, " 스테이지 클리어!", " Stage Clear!", " ステージクリア！");
		T(43, "보상", "Reward", "報酬");
		T(44, "나가기", "Exit", "終了");
		T(45, "다시하기", "Retry", "リトライ");
		T(46, "계속하기", "Resume", "再開");
		T(47, "일시정지", "Paused", "一時停止");
		T(51, "도달 스테이지", "Reached Stage", "到達ステージ");
		T(52, "최고 스테이지", "Best Stage", "最高ステージ");
		T(56, "유닛을 강화하면 더 강해집니다.", "Upgrade your units to make them stronger.", "ユニットを強化すると強くなります。");
		T(57, "위급할 때는 스킬을 사용하세요.", "Use skills when the battle turns against you.", "ピンチの時はスキルを使いましょう。");
		T(58, "유물은 영구적인 효과를 줍니다.", "Artifacts give lasting bonuses.", "アーティファクトは永続的な効果を与えます。");
		T(59, "쉬움에서 별을 얻으면 어려움이 열립니다.", "A star on Easy opens the stage on Hard.", "イージーで星を取るとハードが開きます。");
		T(60, "기지를 강화하면 더 오래 버틸 수 있습니다.", "Upgrade the base to hold out longer.", "拠点を強化すると長く耐えられます。");
		T(61, "골드 획득을 강화하면 골드를 더 얻습니다.", "Upgrade Gold Get to earn more gold.", "ゴールド獲得を強化するとゴールドが増えます。");
		T(85, "메테오", "Meteor", "メテオ");
		T(86, "아이스 필드", "Ice Field", "アイスフィールド");
		T(87, "토네이도", "Tornado", "トルネード");
		T(91, "스테이지 3회 플레이", "Play 3 stages", "ステージを3回プレイ");
		T(92, "몬스터 100마리 처치", "Defeat 100 monsters", "モンスターを100体倒す");
		T(93, "스테이지 3회 클리어", "Clear 3 stages", "ステージを3回クリア");
		T(94, "스킬 5회 사용", "Use skills 5 times", "スキルを5回使う");
		T(95, "유닛 50회 소환", "Summon 50 units", "ユニットを50回召喚");
		T(96, "유닛 5회 강화", "Upgrade units 5 times", "ユニットを5回強化");
		T(117, "유닛을 눌러 소환하세요!", "Tap a unit to summon it!", "ユニットをタップして召喚！");
		T(118, "골드로 유닛을 강화하세요!", "Upgrade units with gold!", "ゴールドでユニットを強化！");
		T(119, "게임을 종료하시겠습니까?", "Do you want to quit?", "ゲームを終了しますか？");
		T(120, "홈", "Home", "ホーム");
		T(121, "최고 점수", "Best Score", "最高スコア");
		T(122, "축하합니다!", "Congratulations!", "おめでとうございます！");
		T(123, "상인의 인장", "Merchant's Seal", "商人の印章");
		T(124, "모래시계", "Hourglass", "砂時計");
		T(125, "황금 주머니", "Golden Pouch", "黄金の袋");
		T(126, "고기 바구니", "Meat Basket", "肉のかご");
		T(127, "용사의 검", "Hero's Sword", "勇者の剣");
		T(128, "수호의 방패", "Guardian Shield", "守護の盾");
		T(129, "유닛 강화 가격 할인", "Unit upgrade price discount", "ユニット強化価格の割引");
		T(130, "유닛 소환 대기시간 감소", "Unit summon cooldown down", "ユニット召喚待ち時間の短縮");
		T(131, "골드 획득량 증가", "Gold drop up", "ゴールド獲得量アップ");
		T(132, "최대 식량 증가", "Max food up", "最大食料アップ");
		T(133, "유닛 공격력 증가", "Unit damage up", "ユニット攻撃力アップ");
		T(134, "유닛 체력 증가", "Unit HP up", "ユニット体力アップ");

		// The list is recreated so that a second Init does not append duplicate artifacts.
		artifact = new List<CArtifactData>();
		// value is the effect per level in the given unit. CCommon applies gold as a gold-drop
		// percentage, food as extra max meat, and damage and hp as unit stat percentages, so a
		// level 3 damage artifact adds 15 percent.
		A("price", 123, 0, 2f, "%", 10);
		A("cooltime", 124, 1, 0.1f, "sec", 10);
		A("gold", 125, 2, 5f, "%", 10);
		A("food", 126, 3, 1f, "", 10);
		A("damage", 127, 4, 5f, "%", 10);
		A("hp", 128, 5, 5f, "%", 10);
	}

	// Text in the current language (English when none is set).
	public static string getText(int code) {
		// The column index equals the enum value (korean 0, english 1, japanese 2); an unknown
		// code throws KeyNotFoundException.
		return text[code][CCommon.language == enumLanguage.none ? 1 : (int)CCommon.language];
	}
}

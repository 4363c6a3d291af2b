/// <summary>
/// Card type ids 257-260 sit outside the obstacle id ranges 1-19 and 144-146. All fields are static
/// but not readonly, so they can change at runtime.
/// </summary>
public class CardCommon
{
	/// <summary>
	/// EMPTY has no initializer and is 0.
	/// </summary>
	public static int EMPTY;

	// 초기 카드 시작 위치
	public static int START_POS_X		= 105;
	public static int START_POS_Y		= 135;
	
	// 카드 가로세로 길이
	public static int CARD_WIDTH		= 62;
	public static int CARD_HEIGHT	= 94;
	
	// 카드간 간격
	public static int CARD_SPACE_WIDTH	= 12;
	public static int CARD_SPACE_HEIGHT	= 10;
	
	// 카드 이동 애니메이션 시간
	public static float CARD_MOVE_TIME	= 0.3f;
	
	// 일반카드
	public static int TYPE_NORMAL_CARD				= 257;
	
	// 셔플 카드
	public static int TYPE_SHUFFLE_CARD				= 258;
	
	// 조커 카드
	public static int TYPE_JOKER_CARD				= 259;
	
	// 잡기 카드
	public static int TYPE_HOLD_CARD				= 260;
	
	// 장애물 -----------------------------------
	// 자물쇠 카드
	public static int OBSTACLE_LOCK_CARD 			= 1; 
	// 마술사 카드
	public static int OBSTACLE_KEY_CARD 			= 2; 
	// 생명 카드
	public static int OBSTACLE_LIFE_CARD 			= 3; 
	// 콤보 카드
	public static int OBSTACLE_COMBO_CARD 			= 4; 
	// 스왑 카드
	public static int OBSTACLE_CHANGE_CARD 			= 5; 
	// 미라 카드
	public static int OBSTACLE_MUMMY_CARD 			= 6;
	// 조커 카드
	public static int OBSTACLE_JOKER_CARD  			= 7; 
	// 폭탄 카드
	public static int OBSTACLE_BOMB_CARD 	  		= 8; 
	// 황금카드
	public static int OBSTACLE_GOLD_CARD	  		= 9; 
	// 턴 카드
	public static int OBSTACLE_TURN_CARD	  		= 10; 
	// 랜덤 카드
	public static int OBSTACLE_RANDOM_CARD 			= 11; 
	// 먼지털이 카드
	public static int OBSTACLE_BRUSH_CARD 			= 12; 
	// 스왑 반대 카드
	public static int OBSTACLE_CHANGEREVERSE_CARD	= 13; 
	// 보상 카드 - 독수리+턴
	public static int OBSTACLE_PLUS_CARD			= 14; 
	// 자물쇠 두개인 카드
	public static int OBSTACLE_DOUBLE_LOCK_CARD		= 15; 
	// 알라딘용 양탄자 카드
	public static int OBSTACLE_CARPET_CARD		= 16; 
	// 알라딘용 뒤집힌 채로 회전할 수 없는 카드
	public static int OBSTACLE_INVERT_CARD		= 17; 
	// 드라큘라용 단검 카드
	public static int OBSTACLE_KNIFE_CARD		= 18; 
	// 할로윈용 눌러야 사라지는 할로윈 카드
	public static int OBSTACLE_HALLOWEEN_CARD	= 144; 
	// 추수감사절용
	public static int OBSTACLE_THANKS_CARD		= 145; 
	// 성패트릭 데이용
	public static int OBSTACLE_PATRICK_CARD		= 146; 

    // 모자카드
    public static int OBSTACLE_HAT_CARD         = 19;
    
	
	// 카드 숫자
	public static int CARD_NUMBER_ONE		= 1;
	public static int CARD_NUMBER_TWO		= 2;
	public static int CARD_NUMBER_THREE		= 3;
	public static int CARD_NUMBER_FOUR		= 4;
	public static int CARD_NUMBER_FIVE		= 5;
	public static int CARD_NUMBER_SIX		= 6;
	public static int CARD_NUMBER_SEVEN		= 7;
	public static int CARD_NUMBER_EIGHT		= 8;
	public static int CARD_NUMBER_NINE		= 9;
	public static int CARD_NUMBER_TEN		= 10;
	public static int CARD_NUMBER_ELEVEN	= 11;
	public static int CARD_NUMBER_TWELVE	= 12;
	public static int CARD_NUMBER_THIRTEEN	= 13;
	/// <summary>
	/// Ranks run 1-13 with the joker at 14. RANDOM (99) lies outside that range, and
	/// getFixedNumberCardCount counts every other value as fixed.
	/// </summary>
	public static int CARD_NUMBER_JOKER		= 14;
	public static int CARD_NUMBER_RANDOM	= 99;
	public static int CARD_Y_MAX		= 8;
}

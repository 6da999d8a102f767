public class GlobalConst
{
		/// <summary>
		/// Divide by this to turn a stored percent into a ratio, for example 25 / 100 = 0.25.
		/// </summary>
		public const float  kPercentBase				= 100.0f;					// 퍼센트 값 계산할 때 100을 나누어야 함.
		/// <summary>
		/// Table values are stored as integers scaled by 100, so 150 read from the table means 1.5.
		/// </summary>
		public const float  kTableFloatBase				= 100.0f;					// 테이블에서 소수점이 있는 경우가 있어서, 얘는 정수로 해둬야 함. (이펙트 Scale값, 애니메이션 Speed 값 * 100)
		public const float	kGlobalCoolTime				= 3f;
		public const int	kWindowPanelDepth			= 1000;
		/// <summary>
		/// Window panels are pushed back along Z by their depth, giving -1000.
		/// </summary>
		public const float	kWindowPanelPositionZ		= -kWindowPanelDepth;
		public const int	kDefaultScreenWidth			= 1280;
		public const int	kDefaultScreenHeight		= 720;
		public const float	kPlayerMaxSightDistance		= 100.0f;					// Panning 될 수 있는 맵 최대 거리
		public const int	kMaxCharacterLevel			= 30;
		public const int	kMaxCharacterStep			= 5;
		/// <summary>
		/// Grade can change when a hero breaks through, while Step cannot, so keep the two limits
		/// separate.
		/// </summary>
		public const int	kMaxCharacterGrade			= 6;	// Step과 Grade 차이 : 돌파 단계 = Grade, 성장 단계 = Step  (Step은 돌파시에 바뀔 수 없으나, Grade는 바뀔 수 있음)

		/// <summary>
		/// These match kDefaultScreenWidth and kDefaultScreenHeight as floats, so change both pairs
		/// together.
		/// </summary>
		public const float kWindowPanelWidth = 1280.0f;
		public const float kWindowPanelHeight = 720.0f;
}

using static HeroEnum;
using static EquipEnum;

namespace CustomExtensions
{
	public static class EnumExtensions
    {
		//장착 포지션으로 슬롯화
		//장착 창으로 넘어가는 컨셉의 GUI인 장비판매 팝업에서 사용합니다.
		public static int ToIndex(this EquipSellAllPopupUI.CheckBoxType boxType)
		{
			// The box types count from 1, so subtracting one gives a zero-based slot index; the
			// first box type maps to slot 0.
			return (int)boxType - 1;
		}

		//슬롯으로 한칸 보정된 Position, 해당 포지션으로 Index
		public static int ToIndex(this Position position)
		{
			// Positions are shifted one place for slots, so position 1 maps to index 0; a zero
			// value gives -1.
			return (int)position - 1;
		}

		//슬롯으로 한칸 보정된 장착 장소, 해당 장소로 Index
		public static int ToIndex(this Place place)
		{
			// Same one-place shift as Position: place 1 maps to index 0.
			return (int)place - 1;
		}

		//해당 희귀도로 Index
		public static int ToIndex(this Rarity rarity)
		{
			// Rarity is used as the index directly with no shift, unlike the other ToIndex
			// overloads.
			return (int)rarity;
		}

    }
}

/*
 * Returns the StringNote text of a global table row chosen by hero grade; grades 1 to 7 each read
 * the row named HeroGradeColor_ followed by that number.
 */
using UnityEngine;

public class HeroGradeColor {

    public static string GetHeroGradeColor(int grade)
    {
        switch (grade)
        {
            //일반 - 노
            case 1: return Table<GlobalTableData>.GetProperty("HeroGradeColor_1").StringNote;

            //우수 - 초
            case 2: return Table<GlobalTableData>.GetProperty("HeroGradeColor_2").StringNote;

            //레어 - 파
            case 3: return Table<GlobalTableData>.GetProperty("HeroGradeColor_3").StringNote;

            //유니크 - 남
            case 4: return Table<GlobalTableData>.GetProperty("HeroGradeColor_4").StringNote;

            //전설 - 보
            case 5: return Table<GlobalTableData>.GetProperty("HeroGradeColor_5").StringNote;

            //불멸 -레드
            case 6: return Table<GlobalTableData>.GetProperty("HeroGradeColor_6").StringNote;

            //신화 -핑
            case 7: return Table<GlobalTableData>.GetProperty("HeroGradeColor_7").StringNote;

            // Any grade outside 1 to 7, such as 0, a negative value or 8, falls back to the grade
            // 1 row instead of failing.
            default:
                return Table<GlobalTableData>.GetProperty("HeroGradeColor_1").StringNote;
        }

    }
}

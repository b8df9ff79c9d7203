/*
 * Checks fieldData's line breaking on the two-player board: a full row and a full column are both
 * found, and breaking them clears their crossing cell only once.
 */
using UnityEngine;
using Xunit;

public class fieldDataTests {
    [Fact]
    public void full_row_and_column_break_and_their_crossing_counts_once() {
        fieldData field = game.boot(2).GetComponent<fieldData>();
        field.allClear();
        for (int i = 0; i < 8; i++) {
            field.setFieldData(i, 2, 1);
            field.setFieldData(5, i, 3);
            // Row 6 leaves x = 4 empty, so it must not break and keeps its cells.
            if (i != 4) field.setFieldData(i, 6, 2);
        }
        bool[] rows = null, columns = null;
        field.breakCheck(ref rows, ref columns);
        Assert.Equal(new[] { false, false, true, false, false, false, false, false }, rows);
        Assert.Equal(new[] { false, false, false, false, false, true, false, false }, columns);

        int[] cleared = new int[2];
        field.fieldRowDataBreak(ref cleared, ref rows, ref columns);
        // 15 is 8 + 8 − 1 cells, with the crossing at (5, 2) counted once; 2 matches the two
        // broken lines.
        Assert.Equal(new[] { 15, 2 }, cleared);
        Assert.Equal(0, field.getFieldData(5, 2));
        Assert.Equal(0, field.getFieldData(0, 2));
        Assert.Equal(2, field.getFieldData(0, 6));
        Assert.Equal(-1, field.getFieldData(8, 0));
        Assert.Equal(-1, field.getFieldData(0, -1));
    }
}

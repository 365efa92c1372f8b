using System;
using Xunit;

public class EnumTests
{
    // Player, Comrade, Combatant and Enemy size their rank and rating arrays by Constants.NUM_* and index them with
    // (int) of the enum, so every value must fall inside; Enemy reads with BonusType what effects write with RatingType.
    [Fact]
    public void RankAndRatingEnumsIndexTheirArrays()
    {
        TestEngine.Reset();
        AssertFits(typeof(SkillType), Constants.NUM_SKILLS);
        AssertFits(typeof(SpellType), Constants.NUM_SPELLS);
        AssertFits(typeof(RatingType), Constants.NUM_RATINGS);
        AssertFits(typeof(BonusType), Constants.NUM_RATINGS);

        Assert.Equal((int)RatingType.Armour, (int)BonusType.ArmourRating);
        Assert.Equal((int)RatingType.Damage, (int)BonusType.DamageRating);
        Assert.Equal((int)RatingType.Dodge, (int)BonusType.DodgeRating);
    }

    private static void AssertFits(Type enumType, int arrayLength)
    {
        foreach (int value in Enum.GetValues(enumType))
        {
            // InRange is inclusive at both ends, so the top bound is arrayLength - 1; a value
            // equal to the length would index one past the array's end.
            Assert.InRange(value, 0, arrayLength - 1);
        }
    }
}

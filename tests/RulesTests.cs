/*
 * Checks the game's pure rules without starting the game. EmploymentDetails must round-trip
 * through its text form and refuse malformed text. HelperClass must give the expected numbers for
 * pixel collision, rotated bounds, turning and angle wrapping. InputState must count a key as new
 * only when the last state lacks it. Each test builds its own values, so the tests share no state
 * and need no order.
 */
using System;
using AvatarWorkOut;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>The rules the jobs rest on, without the running game.</summary>
    public class RulesTests
    {
        [Fact]
        public void EmploymentDetailsDecodesWhatItEncodes()
        {
            // Every numeric field gets a distinct value, so a field that Encode or Decode swaps or
            // drops shows up as a difference in the re-encoded text.
            EmploymentDetails saved = new EmploymentDetails { ProfileName = "Ann", EmployedAtLot = 3, SuccessfulDaysAtLot = 4, NoDamageBonus = 5, AllCustomersServedBonus = 6, LessWaitTimeBonus = 7 };
            EmploymentDetails loaded = new EmploymentDetails();

            Assert.True(loaded.Decode(saved.Encode()));
            // Comparing the two encodings, not each property, covers every field Encode writes
            // without listing them here.
            Assert.Equal(saved.Encode(), loaded.Encode());
        }

        [Fact]
        public void EmploymentDetailsRefusesAWrongFieldCountOrABadNumberWithoutChangingItself()
        {
            EmploymentDetails details = new EmploymentDetails();
            string defaults = details.Encode();

            // Five fields, then seven: a count other than six must be refused.
            Assert.False(details.Decode("Ann;2;3;4;5"));
            Assert.False(details.Decode("A;n;n;2;3;4;5"));
            // Six fields but a non-number in the third: also refused.
            Assert.False(details.Decode("Ann;2;x;0;0;0"));
            // A refused string must leave every default untouched, so Decode may not assign fields
            // before all of them parse.
            Assert.Equal("Guest", details.ProfileName);
            Assert.Equal(defaults, details.Encode());
        }

        [Fact]
        public void PixelsCollideOnlyWhereBothAreOpaque()
        {
            Color[] opaque = { Color.White, Color.White, Color.White, Color.White };
            Color[] transparent = { Color.Transparent, Color.Transparent, Color.Transparent, Color.Transparent };
            Matrix atOrigin = Matrix.Identity;
            // Translated by (1,1), the second 2x2 image's pixel (0,0) lands on the first image's
            // pixel (1,1): exactly one pixel in common.
            Matrix overlapping = Matrix.CreateTranslation(1, 1, 0);
            // Shifted 5 along x, two 2-pixel-wide images cannot overlap.
            Matrix apart = Matrix.CreateTranslation(5, 0, 0);

            Assert.True(HelperClass.IntersectPixels(atOrigin, 2, 2, opaque, overlapping, 2, 2, opaque));
            // The overlap still exists here, but a transparent pixel on one side means no
            // collision.
            Assert.False(HelperClass.IntersectPixels(atOrigin, 2, 2, opaque, overlapping, 2, 2, transparent));
            Assert.False(HelperClass.IntersectPixels(atOrigin, 2, 2, opaque, apart, 2, 2, opaque));
        }

        [Fact]
        public void BoundingRectangleContainsTheRotatedRectangle()
        {
            // A quarter turn maps (x,y) to (-y,x), so the corners (10,0), (0,20) and (10,20) go to
            // (0,10), (-20,0) and (-20,10). That spans x -20..0 and y 0..10.
            Rectangle bounds = HelperClass.CalculateBoundingRectangle(new Rectangle(0, 0, 10, 20), Matrix.CreateRotationZ(MathHelper.PiOver2));

            Assert.Equal(new Rectangle(-20, 0, 20, 10), bounds);
        }

        [Fact]
        public void TurnToFaceTurnsTheShortWayAtMostTheTurnSpeed()
        {
            // The target lies Pi/2 from the current facing of 0, more than the 0.1 allowed, so the
            // result is clamped to 0 + 0.1.
            Assert.Equal(0.1f, HelperClass.TurnToFace(Vector2.Zero, new Vector2(0, 10), 0f, 0.1f), 4);
            // From 3.0 to -3.0 the short way is up through Pi: 0.2 of it, wrapped to -Pi..Pi.
            Vector2 atMinusThree = new Vector2((float)Math.Cos(-3.0), (float)Math.Sin(-3.0));
            // 3.0 + 0.2 = 3.2 is past Pi, so the expected angle is 3.2 - 2Pi, about -3.083.
            Assert.Equal(HelperClass.WrapAngle(3.2f), HelperClass.TurnToFace(Vector2.Zero, atMinusThree, 3.0f, 0.2f), 4);
        }

        [Fact]
        public void WrapAngleKeepsAnglesBetweenMinusPiAndPi()
        {
            // 4 is above Pi, so 2Pi is taken off, giving about -2.283. -4 gets 2Pi added, giving
            // about 2.283. 1 is already in range and comes back unchanged.
            Assert.Equal(4f - MathHelper.TwoPi, HelperClass.WrapAngle(4f), 4);
            Assert.Equal(-4f + MathHelper.TwoPi, HelperClass.WrapAngle(-4f), 4);
            Assert.Equal(1f, HelperClass.WrapAngle(1f), 4);
        }

        [Fact]
        public void OnlyTheUpdateAKeyGoesDownIsANewPress()
        {
            InputState input = new InputState();
            // The last state of pad 0 still holds no keys, so Space held now counts as a new
            // press, and MenuSelect accepts it too.
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Space);

            Assert.True(input.IsNewKeyPress(Keys.Space));
            Assert.True(input.MenuSelect);

            // Once the last state matches the current one, Space is held rather than new, and both
            // checks turn false.
            input.LastKeyboardStates[0] = input.CurrentKeyboardStates[0];
            Assert.False(input.IsNewKeyPress(Keys.Space));
            Assert.False(input.MenuSelect);
        }
    }
}

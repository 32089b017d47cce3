using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarWorkOut
{
    /// <summary>
    /// This class contains static helper methods which are useful reusable across multiple classes.
    /// Great way to reuse your code using the DRY (Don't Repeat Yourself) way of programming
    /// </summary>
    public static class HelperClass
    {
        /// <summary>
        /// Calculates an axis-aligned rectangle which fully contains an arbitrarily
        /// transformed axis-aligned rectangle.
        /// </summary>
        public static Rectangle CalculateBoundingRectangle(Rectangle rectangle, Matrix transform)
        {
            // Get all four corners in local space
            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            // Corners are taken separately because a rotation can make any of them the new
            // extreme.
            Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

            // Transform all four corners into work space
            Vector2.Transform(ref leftTop, ref transform, out leftTop);
            Vector2.Transform(ref rightTop, ref transform, out rightTop);
            Vector2.Transform(ref leftBottom, ref transform, out leftBottom);
            Vector2.Transform(ref rightBottom, ref transform, out rightBottom);

            // Find the minimum and maximum extents of the rectangle in world space
            Vector2 min = Vector2.Min(Vector2.Min(leftTop, rightTop),
                                        Vector2.Min(leftBottom, rightBottom));
            // Casting to int truncates, so with fractional corners the rectangle can be up to a
            // pixel smaller than the true extent.
            Vector2 max = Vector2.Max(Vector2.Max(leftTop, rightTop),
                                        Vector2.Max(leftBottom, rightBottom));

            // Return that as a rectangle
            return new Rectangle((int)min.X, (int)min.Y,
                                 (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        /// <summary>
        /// Determines if there is overlap of the non-transparent pixels between two
        /// sprites.
        /// </summary>
        /// <param name="transformA">World transform of the first sprite.</param>
        /// <param name="widthA">Width of the first sprite's texture.</param>
        /// <param name="heightA">Height of the first sprite's texture.</param>
        /// <param name="dataA">Pixel color data of the first sprite.</param>
        /// <param name="transformB">World transform of the second sprite.</param>
        /// <param name="widthB">Width of the second sprite's texture.</param>
        /// <param name="heightB">Height of the second sprite's texture.</param>
        /// <param name="dataB">Pixel color data of the second sprite.</param>
        public static bool IntersectPixels(Matrix transformA, int widthA, int heightA, Color[] dataA, Matrix transformB, int widthB, int heightB, Color[] dataB)
        {
            // Calculate a matrix which transforms from A's local space into
            // world space and then into B's local space.
            Matrix transformAToB = transformA * Matrix.Invert(transformB);

            // When a point moves in A's local space, it moves in B's local space with a
            // fixed direction and distance proportional to the movement in A.
            // This algorithm steps through A one pixel at a time along A's X and Y axes
            // and calculates the local position of the corresponding point in B.
            
            Vector2 xStep = Vector2.TransformNormal(Vector2.UnitX, transformAToB);
            // TransformNormal ignores translation, so these are per-pixel steps in B for one pixel
            // along A's X and Y axes.
            Vector2 yStep = Vector2.TransformNormal(Vector2.UnitY, transformAToB);

            // Calculate the top left corner of A in B's local space.
            // Technique works for any two given sprites
            Vector2 yPosInB = Vector2.Transform(Vector2.Zero, transformAToB);

            // For each row of pixels in A..
            for (int yA = 0; yA < heightA; yA++)
            {
                // Start at the beginning of the row
                Vector2 posInB = yPosInB;

                // For each pixel in this row..
                for (int xA = 0; xA < widthA; xA++)
                {
                    // Round to the nearest pixel
                    int xB = (int)Math.Round(posInB.X);
                    // Rounding picks the nearest pixel of B; a scaled or rotated A can sample the
                    // same B pixel twice or skip some.
                    int yB = (int)Math.Round(posInB.Y);

                    // If the pixel lies within the bounds of B..
                    if (0 <= xB && xB < widthB && 0 <= yB && yB < heightB)
                    {
                        // Get the colors of the overlapping pixels
                        Color colorA = dataA[xA + yA * widthA];
                        // Both arrays are row-major, so index = x + y * width; each must hold at
                        // least width * height entries.
                        Color colorB = dataB[xB + yB * widthB];

                        // If both pixels are not completely transparent, then an intersection
                        // has been found. 

                        if (colorA.A != 0  &&  colorB.A != 0)
                        {
                            // Returns on the first opaque pair; only alpha is compared, so any
                            // non-zero alpha counts as solid.
                            return true;
                        }
                    }

                    // Move to the next pixel in the row
                    posInB += xStep;
                }

                // Move to the next row
                yPosInB += yStep;
            }

            // No intersection found
            return false;
        }


        /// <summary>
        /// Given the current position and orienatation of an object, and a desired position,
        /// returns an updated orientation which points in the right direction.
        /// </summary>
        public static float TurnToFace(Vector2 position, Vector2 faceThis, float currentAngle, float turnSpeed)
        {
            // Source Code From Xbox Development Samples Source

            // Difference in the two points. What we want is for our enemy (position)
            // to be heading at the player (faceThis)
            float x = faceThis.X - position.X;
            float y = faceThis.Y - position.Y;

            // Calculate the angle this location is from our current position
            float desiredAngle = (float)Math.Atan2(y, x);
            
            // Now modify the current angle to ease our way towards our desired angle
            // in the smoothest (shortest) way possible
            float difference = WrapAngle(desiredAngle - currentAngle);
            // Clamping limits each call to turnSpeed radians, e.g. a 1.0 rad gap at turnSpeed 0.1
            // takes ten calls.
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            
            // Wrapped again so the stored angle stays in -Pi..Pi and the next difference picks the
            // short way round.
            return WrapAngle(currentAngle + difference);
        }

      	
		/// <summary>
        /// Returns the angle expressed in radians between -Pi and Pi.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            // Loops rather than using modulo, so very large inputs take many passes; e.g. 4
            // becomes 4 - 2Pi, about -2.28.
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        /// <summary>
        /// Random Number Generator
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Provides a GetRandom Equivalent
        /// </summary>
        public static Random Random
        {
            get
            {
                return random;
            }
        }


        /// <summary>
        /// Returns a random Float between the range. Takes a lower bound and an Upper
        /// bound as its parameters.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            // NextDouble is in [0, 1), so the result is in [min, max) and max itself is never
            // returned.
            return min + (float)random.NextDouble() * (max - min);
        }

        
        /// <summary>
        /// Always reports a collision.
        /// </summary>
        public static bool collide()
        {
            return true;

        }
       
        public static void interestingMethods()
        {
        }
        
    }
}

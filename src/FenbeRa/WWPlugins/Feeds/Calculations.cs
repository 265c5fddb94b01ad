using System;
using Microsoft.DirectX;
using WorldWind;


namespace FenbeRa.WWPlugins.Feeds
{
    /// <summary>
    /// Static helpers that turn the current camera view into a latitude/longitude range in degrees,
    /// used to choose which feed items to place.
    /// </summary>
    public static class Calculations
    {
        // Structure representing a latitude/longitude box (coordinates in degrees)
        public struct LatLongBox
        {
            /// <summary>
            /// Values passed to the constructor are stored unchecked; only the property setters
            /// enforce the ranges. A default-constructed box holds zero on every side.
            /// </summary>
            private float north;
            private float south;
            private float east;
            private float west;
            
            // constructor
            public LatLongBox(float north, float south, float east, float west)
            {
                this.north = north;
                this.south = south;
                this.east = east;
                this.west = west;
            }

            // getters/setters
            public float North
            {
                get { return this.north; }
                set
                {
                    if (value >= -90 && value <= 90) this.north = value;
                    else throw new ArgumentOutOfRangeException("Latitude must be between -90 and 90.");
                }
            }
            public float South
            {
                get { return this.south; }
                set
                {
                    if (value >= -90 && value <= 90) this.south = value;
                    else throw new ArgumentOutOfRangeException("Latitude must be between -90 and 90.");
                }
            }
            public float East
            {
                get { return this.east; }
                set
                {
                    if (value >= -180 && value <= 180) this.east = value;
                    else throw new ArgumentOutOfRangeException("Longitude must be between -180 and 180.");
                }
            }
            public float West
            {
                get { return this.west; }
                set
                {
                    if (value >= -180 && value <= 180) this.west = value;
                    else throw new ArgumentOutOfRangeException("Longitude must be between -180 and 180.");
                }
            }
        }

        /// <summary>
        /// Calculates a LatLongBox around the area visible from the camera
        /// </summary>
        public static LatLongBox GetLatLongBox(DrawArgs drawArgs)
        {
            // Null when any frustum edge misses the globe, for example when sky shows past the
            // horizon; the fixed fallback range is used then.
            Vector2[] bounds = GetBoundingCoordinates(drawArgs);

            // min/max latitude/longitude
            LatLongBox box = new LatLongBox();
            float cameraLat, cameraLong, minLat, maxLat, minLong, maxLong, minLong2, maxLong2;
            int fallbackLatLongRange;

            // camera position
            cameraLat = (float)drawArgs.WorldCamera.Latitude.Degrees;
            cameraLong = (float)drawArgs.WorldCamera.Longitude.Degrees;

            // if the bounding coordinates could be calculated, we can use the coordinates
            // if there was an error obtaining these coordinates, use a fallback method
            // if there were no errors, just calculate the bounds from the coordinates later
            if (bounds != null)
            {
                // Each Vector2 holds latitude in X and longitude in Y, so the latitude range comes
                // from X and the longitude range from Y.
                minLat = Min(new float[] { bounds[0].X, bounds[1].X, bounds[2].X, bounds[3].X });
                maxLat = Max(new float[] { bounds[0].X, bounds[1].X, bounds[2].X, bounds[3].X });
                minLong2 = Min(new float[] { bounds[0].Y, bounds[1].Y, bounds[2].Y, bounds[3].Y });
                maxLong2 = Max(new float[] { bounds[0].Y, bounds[1].Y, bounds[2].Y, bounds[3].Y });
            }

            // fallback method of finding the bounds
            else
            {
                // fixed latitude/longitude range should normally cover screen area
                fallbackLatLongRange = 70;

                // get min and max latitudes
                // normal case: camera higher than 0 degrees
                if (cameraLat >= 0)
                {
                    // lower bound could not be above 90
                    minLat = cameraLat - fallbackLatLongRange;

                    // allowed latitude interval is +-90 degrees, else calculate bound on other side of the earth
                    maxLat = -cameraLat + fallbackLatLongRange;

                }

                // camera lower than 0 degrees analogous
                else
                {
                    // lower bound could not be above 90
                    minLat = -cameraLat - fallbackLatLongRange;

                    // allowedd latitude interval is +-90 degrees, else calculate bound on other side of the earth
                    maxLat = cameraLat + fallbackLatLongRange;
                }
                
                // although possible, due to rotation issues it is very rarely possible to find points at the poles
                // therefore, +-90 degrees are NOT allowed as maximum values

                // get min and max longitudes
                minLong = ConvertLongitude(cameraLong + fallbackLatLongRange);
                // Both edges are wrapped back into -180..180: a camera at 150 gives 220, wrapped
                // to -140, and 80.
                maxLong = ConvertLongitude(cameraLong - fallbackLatLongRange);
                // ugly hack to make sure longitudes are sorted correctly
                minLong2 = Math.Min(minLong, maxLong);
                // After wrapping, the first edge may exceed the second, so they are sorted here;
                // whether the range crosses ±180 is decided later against the camera longitude.
                maxLong2 = Math.Max(minLong, maxLong);
            }

            // make sure latitude extremes are allowed values
            if (cameraLat > maxLat) maxLat = 90;
            // Mirror of the rule above: a camera at -50 gives -20 to 20 in the fallback, so south
            // becomes -90.
            if (cameraLat < minLat) minLat = -90;

            // set box collection
            box.North = maxLat;
            box.South = minLat;

            // make sure longitudes are sorted correctly, if not, place them in the correct order
            if (cameraLong >= minLong2 && cameraLong <= maxLong2)
            {
                box.East = maxLong2;
                box.West = minLong2;
            }
            else
            {
                box.East = minLong2;
                box.West = maxLong2;
            }

            return box;
        }

        #region Helper functions
        /// <summary>
        /// Corrects a longitude value (should be between -180 and 180)
        /// </summary>
        private static float ConvertLongitude(float longitude)
        {
            // Wraps into -180..180 while keeping the sign: 200 gives (380 % 360) - 180 = -160,
            // -200 gives 160, 100 stays 100. Zero stays zero because Math.Sign(0) is 0.
            return Math.Sign(longitude) * ((Math.Abs(longitude) + 180) % 360 - 180);
        }

        /// <summary>
        /// Calculates intersections of the surface of the earth with the clipping planes of the camera
        /// (Planes of the camera frustum, excepting near and far)
        /// </summary>
        private static Vector2[] GetBoundingCoordinates(DrawArgs drawArgs)
        {
            // points[i] is the surface point on the edge shared by clip planes i and (i + 1) % 4.
            Vector3[] points = new Vector3[4];
            Vector2[] returnCoordinates = new Vector2[4];

            // get clip planes for near, right, far and left
            Plane[] planes = drawArgs.WorldCamera.ViewFrustum.planes;
            Plane[] actualClipPlanes = new Plane[4];
            // Order matters: each entry is intersected with the next, the last with the first, so
            // neighbours here must be planes that meet along a frustum edge.
            actualClipPlanes[0] = planes[3];
            actualClipPlanes[1] = planes[5];
            actualClipPlanes[2] = planes[2];
            actualClipPlanes[3] = planes[0];

            // to re-cycle code for all 4 clip planes, loop over all 4 clip planes
            for (int i = 0; i < 4; i++)
            {
                // array of 4 plane equations derived from the clip planes of the camera
                double planeNear_A = actualClipPlanes[i].A;
                double planeNear_B = actualClipPlanes[i].B;
                double planeNear_C = actualClipPlanes[i].C;
                double planeNear_D = actualClipPlanes[i].D;
                double planeFar_A = actualClipPlanes[(i + 1) % 4].A;
                double planeFar_B = actualClipPlanes[(i + 1) % 4].B;
                double planeFar_C = actualClipPlanes[(i + 1) % 4].C;
                double planeFar_D = actualClipPlanes[(i + 1) % 4].D;

                // radius of the earth
                double earthRadius = drawArgs.WorldCamera.WorldRadius;

                // solve system of equations:
                // planeNear and planeFar are planes bordering one of the left/right clipping planes
                // they are transformed into a linear equation for x and y in terms of z
                // then, by solving for (x^2 + y^2 +z^2 = r^2), a point on the surface is obtained
                double determinant = planeNear_A * planeFar_B - planeFar_A * planeNear_B;
                // division by zero prevention
                if (determinant != 0)
                {
                    // Cramer's rule on A·x + B·y = -(C·z + D) for both planes gives the edge line
                    // as x and y linear in z.
                    double transform_A = (planeNear_B * planeFar_C - planeFar_B * planeNear_C) / determinant;
                    double transform_B = (planeNear_B * planeFar_D - planeFar_B * planeNear_D) / determinant;
                    double transform_C = (planeFar_A * planeNear_C - planeNear_A * planeFar_C) / determinant;
                    double transform_D = (planeFar_A * planeNear_D - planeNear_A * planeFar_D) / determinant;

                    // x = transform_A * z + transform_B
                    // y = transform_C * z + transform_D
                    // x^2 + y^2 + z^2 = r^2
                    // insert first 2 equations into the last one to obtain one function of z only
                    // -> need to finde roots of a polynomial

                    double[] values = SolvePolynom(
                        transform_A * transform_A + transform_C * transform_C + 1,
                        2 * transform_A * transform_B + 2 * transform_C * transform_D,
                        transform_B * transform_B + transform_D * transform_D - earthRadius * earthRadius);

                    // Null means this edge line misses the sphere centred at the origin; the whole
                    // calculation is dropped and the caller falls back.
                    if (values != null)
                    {
                        // camera coordinates
                        double cameraX = drawArgs.WorldCamera.Position.X;
                        double cameraY = drawArgs.WorldCamera.Position.Y;
                        double cameraZ = drawArgs.WorldCamera.Position.Z;

                        // calculate intersection for each zero point
                        double resultX;
                        double resultY;
                        // Starting at MaxValue makes the first root always replace it, since any
                        // real distance is smaller.
                        double resultfinalZ = double.MaxValue;
                        double closestDistance = double.MaxValue;
                        for (int j = 0; j < values.Length; j++)
                        {
                            // values[j] is the intersection z component
                            // solve the approriate linear equations
                            double intersecZ = values[j];
                            double intersecX = transform_A * intersecZ + transform_B;
                            double intersecY = transform_C * intersecZ + transform_D;

                            // get closest intersection node to camera
                            double interDist = Math.Sqrt((intersecX - cameraX) * (intersecX - cameraX) +
                                (intersecY - cameraY) * (intersecY - cameraY) +
                                (intersecZ - cameraZ) * (intersecZ - cameraZ));

                            // Of two roots, the one nearer the camera lies on the side of the
                            // globe facing the viewer; the other is on the back.
                            if (interDist < closestDistance)
                            {
                                closestDistance = interDist;
                                resultfinalZ = intersecZ;
                            }
                        }
                        // x and y are recomputed from the chosen z so the stored point matches
                        // that root.
                        resultX = transform_A * resultfinalZ + transform_B;
                        resultY = transform_C * resultfinalZ + transform_D;
                        //save result
                        points[i] = new Vector3((float)resultX, (float)resultY, (float)resultfinalZ);
                    }
                    // no intersection with the surface --> return null
                    else
                        return null;

                }

            } // end loop

            // conversion loop
            for (int i = 0; i < 4; i++)
            {
                double x = points[i].X;
                double y = points[i].Y;
                double z = points[i].Z;

                // sphere radius
                double r = drawArgs.WorldCamera.WorldRadius;

                // psi is the angle from the +Z axis, so latitude is 90° minus psi: a point at (0,
                // 0, r) gives latitude 90.
                double psi = Math.Acos(z / r);
                // Longitude in radians within -π..π, measured from +X toward +Y.
                double lambda = Math.Atan2(y, x);

                double tmpLat = (Math.PI / 2 - psi);
                double tmpLong = (lambda > Math.PI ? lambda - 2 * Math.PI : lambda);

                tmpLat = tmpLat * 180.0 / Math.PI;
                tmpLong = tmpLong * 180.0 / Math.PI;

                // Latitude goes in X and longitude in Y; GetLatLongBox reads them in this layout.
                returnCoordinates[i] = new Vector2((float)tmpLat, (float)tmpLong);

            }

            return returnCoordinates;

        }

        /// <summary>
        /// Solves a quadratic polynomial equation analytically.
        /// Precondition: All solutions are real (=> nonnegative determinant)
        /// </summary>
        /// <returns>Solutions</returns>
        private static double[] SolvePolynom(double a, double b, double c)
        {
            // a is at least 1 here, since the caller passes tA² + tC² + 1, so the divisions by 2a
            // are never by zero.
            double det = b * b - 4 * a * c;
            // Null when there is no real root, which the caller treats as the line missing the
            // sphere.
            if (det < 0) return null;

            // Tangent case: a single root, so callers must handle arrays of length 1 or 2.
            if (det == 0)
            {
                return new double[] { (-b / (2 * a)) };
            }

            double sqrt = Math.Sqrt(det);

            // With a positive a, the smaller root comes first.
            return new double[] { (-b - sqrt) / (2 * a), (-b + sqrt) / (2 * a) };
        }

        /// <summary>
        /// Finds minimum in float array
        /// </summary>
        private static float Min(float[] array)
        {
            // Requires a non-empty array; an empty one throws IndexOutOfRangeException. A NaN in
            // the first slot is returned; later NaNs are skipped because comparisons with NaN are
            // false.
            float minimum = array[0];
            for (int i = 1; i < array.Length; ++i)
                if (array[i] < minimum) minimum = array[i];
            return minimum;
        }

        /// <summary>
        /// Finds maximum in float array
        /// </summary>
        private static float Max(float[] array)
        {
            // Same preconditions and NaN behaviour as Min.
            float maximum = array[0];
            for (int i = 1; i < array.Length; ++i)
                if (array[i] > maximum) maximum = array[i];
            return maximum;
        }
        #endregion
    }
}

// Stand-in for the host's globe view: the world's layers and a camera that looks straight down,
// without rendering.
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using WorldWind.Renderable;

namespace WorldWind
{
    public class WorldWindow : Control
    {
        private World currentWorld = new World();
        private DrawArgs drawArgs = new DrawArgs();

        public WorldWindow()
        {
            SetStyle(ControlStyles.Selectable, true);
        }

        public World CurrentWorld
        {
            get { return currentWorld; }
        }

        public DrawArgs DrawArgs
        {
            get { return drawArgs; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicking the view gives it the keyboard, as in the host.
            Focus();
            base.OnMouseDown(e);
        }
    }

    public class World
    {
        private RenderableObjectList renderableObjects = new RenderableObjectList("Earth");

        public RenderableObjectList RenderableObjects
        {
            get { return renderableObjects; }
        }
    }

    public class DrawArgs
    {
        private Camera worldCamera = new Camera();

        public Camera WorldCamera
        {
            get { return worldCamera; }
        }
    }

    public struct Angle
    {
        public double Degrees;

        public Angle(double degrees)
        {
            Degrees = degrees;
        }
    }

    public class Frustum
    {
        /// <summary>
        /// The side planes are at 0 (west), 2 (north), 3 (south) and 5 (east); 1 and 4 (near and
        /// far) are not used by the stand-in. Each normal points into the view.
        /// </summary>
        public Plane[] planes = new Plane[6];
    }

    public class Camera
    {
        /// <summary>
        /// Field of view from one side plane to the opposite one, in degrees.
        /// </summary>
        public const double FieldOfView = 45;

        private Angle latitude;
        private Angle longitude;
        private double worldRadius = 6378137;
        private Vector3 position;
        private Frustum viewFrustum = new Frustum();

        public Camera()
        {
            SetPosition(0, 0, 10000000);
        }

        public Angle Latitude
        {
            get { return latitude; }
        }

        public Angle Longitude
        {
            get { return longitude; }
        }

        public double WorldRadius
        {
            get { return worldRadius; }
        }

        public Vector3 Position
        {
            get { return position; }
        }

        public Frustum ViewFrustum
        {
            get { return viewFrustum; }
        }

        /// <summary>
        /// Aims the camera straight down at a point from an altitude in metres above the globe.
        /// </summary>
        public void SetPosition(double latitudeDegrees, double longitudeDegrees, double altitude)
        {
            latitude = new Angle(latitudeDegrees);
            longitude = new Angle(longitudeDegrees);
            double lat = latitudeDegrees * Math.PI / 180;
            double lon = longitudeDegrees * Math.PI / 180;

            // Up, east and north at the point looked at, in the globe's frame.
            double[] up = { Math.Cos(lat) * Math.Cos(lon), Math.Cos(lat) * Math.Sin(lon), Math.Sin(lat) };
            double[] east = { -Math.Sin(lon), Math.Cos(lon), 0 };
            double[] north = { -Math.Sin(lat) * Math.Cos(lon), -Math.Sin(lat) * Math.Sin(lon), Math.Cos(lat) };
            double distance = worldRadius + altitude;
            position = new Vector3((float)(distance * up[0]), (float)(distance * up[1]), (float)(distance * up[2]));

            double half = FieldOfView / 2 * Math.PI / 180;
            viewFrustum.planes[0] = SidePlane(up, east, 1, half);
            viewFrustum.planes[2] = SidePlane(up, north, -1, half);
            viewFrustum.planes[3] = SidePlane(up, north, 1, half);
            viewFrustum.planes[5] = SidePlane(up, east, -1, half);
        }

        /// <summary>
        /// A side plane through the camera, half the field of view off the view direction; its
        /// normal points into the view, toward sign·inward.
        /// </summary>
        private Plane SidePlane(double[] up, double[] inward, int sign, double half)
        {
            double[] n = new double[3];
            for (int i = 0; i < 3; i++)
            {
                n[i] = -up[i] * Math.Sin(half) + sign * inward[i] * Math.Cos(half);
            }
            double d = -(n[0] * position.X + n[1] * position.Y + n[2] * position.Z);
            return new Plane((float)n[0], (float)n[1], (float)n[2], (float)d);
        }
    }
}

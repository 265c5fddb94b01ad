// Stand-in for the host's renderable objects: the layers and icons of the world, without drawing.
using System;
using System.Collections;
using System.Windows.Forms;

namespace WorldWind.Renderable
{
    /// <summary>
    /// Layers and icons of the world as plain data: a list keeps its children in an ArrayList, an
    /// icon keeps its position and display settings, and nothing here draws.
    /// </summary>
    public enum RenderPriority { Icons }

    public abstract class RenderableObject : IDisposable
    {
        protected string name;
        protected bool isOn = true;

        protected RenderableObject(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public virtual bool IsOn
        {
            get { return isOn; }
            set { isOn = value; }
        }

        /// <summary>
        /// Fills the menu the host shows on a right click on this object.
        /// </summary>
        public virtual void BuildContextMenu(ContextMenu menu)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    public class RenderableObjectList : RenderableObject
    {
        protected ArrayList childObjects = new ArrayList();

        public RenderableObjectList(string name)
            : base(name)
        {
        }

        public ArrayList ChildObjects
        {
            get { return childObjects; }
        }

        public virtual void Add(RenderableObject ro)
        {
            childObjects.Add(ro);
        }

        public virtual void Remove(RenderableObject ro)
        {
            childObjects.Remove(ro);
        }
    }

    public class Icon : RenderableObject
    {
        public Icon(string name, double latitude, double longitude)
            : base(name)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public RenderPriority RenderPriority { get; set; }
        public string TextureFileName { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Description { get; set; }
        public string ClickableActionURL { get; set; }
    }
}

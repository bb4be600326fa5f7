// Stand-in for the Unity engine's UI components (UnityEngine.UI: Slider, Text, Image): they hold
// what the screen would show; nothing is drawn.
namespace UnityEngine.UI
{
	public class Slider : Component
	{
		float current;

		/// <summary>Kept between 0 and 1, the default ends of a slider.</summary>
		public float value
		{
			get { return current; }
			set { current = System.Math.Clamp(value, 0f, 1f); }
		}
	}

	public class Text : Component
	{
		public string text { get; set; }
	}

	public class Image : Component
	{
		public Sprite sprite { get; set; }
	}
}

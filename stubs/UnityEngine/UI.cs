// Stand-in for the Unity engine: the UI components the scripts use.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class InputField : Behaviour
    {
        public Text textComponent;
        private string value = string.Empty;

        /// <summary>
        /// Setting it also shows it in textComponent.
        /// </summary>
        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                if (textComponent != null)
                    textComponent.text = value;
            }
        }

        // Focus belongs to the device's keyboard, which is not here.
        public void Select()
        {
        }
    }
}

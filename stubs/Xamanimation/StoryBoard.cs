// Stand-in for Xamanimation: the storyboard App.xaml declares as a resource. Nothing starts it,
// so it only holds what the XAML sets.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xamanimation
{
    public enum EasingType { Linear }

    public abstract class AnimationBase
    {
        public string Duration { get; set; }
        public EasingType Easing { get; set; }
    }

    [ContentProperty(nameof(Animations))]
    public class StoryBoard : AnimationBase
    {
        public List<AnimationBase> Animations { get; } = new List<AnimationBase>();
    }

    public class TranslateToAnimation : AnimationBase
    {
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
    }

    public class FadeInAnimation : AnimationBase { }

    public class FadeOutAnimation : AnimationBase { }
}

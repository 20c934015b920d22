/*
 * Scrolls one item at a time from a list across a scroll view, one run per item, in a chosen
 * direction. Setting the template builds the single content view, and setting the items resets the
 * position counter. A size change restarts the run chain. Each run binds the next item to the
 * content, slides it along one axis from one edge to the other, and starts the next run from its
 * finished callback.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.Xf.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// Only items sources that implement IList take part, both in the index reset and in the
    /// animation loop.
    /// </summary>
    public class MarqueeView: ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(BindableScrollView), null, BindingMode.TwoWay, null, ItemChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(MarqueeView), null, BindingMode.TwoWay, null, TemplateChanged);
        /// <summary>
        /// The direction defaults to right-to-left and is read again when each run ends, to choose
        /// which translation to reset.
        /// </summary>
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create("Direction", typeof(MarqueeDirection), typeof(MarqueeView), MarqueeDirection.RightToLeft, BindingMode.TwoWay, null, null);
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ItemTemplateProperty);
            }
            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        public MarqueeDirection Direction
        {
            get
            {
                return (MarqueeDirection)GetValue(DirectionProperty);
            }
            set
            {
                SetValue(DirectionProperty, value);
            }
        }

        /// <summary>
        /// Builds the content once from the template. If the template yields a plain View, that
        /// view is used. Otherwise the result is treated as a ViewCell and its View is used. The
        /// second CreateContent call makes a fresh instance, not the one tested above.
        /// </summary>
        static void TemplateChanged(BindableObject view, object oldValue, object newValue)
        {
            if (view is MarqueeView slideShowView)
            {
                if (newValue is DataTemplate template)
                {
                    if (template.CreateContent() is View content)
                    {
                        slideShowView.Content = content;
                        return;
                    }
                    var view1 = (template.CreateContent() as ViewCell);
                    slideShowView.Content = view1.View;
                }
            }
        }

        /// <summary>
        /// Position of the item on screen; the next run first moves it forward and wraps past the
        /// last item back to zero.
        /// </summary>
        int Index { set; get; }

        /// <summary>
        /// Width and height recorded when a size change last started a run.
        /// </summary>
        public double CurrentWidth { set; get; }
        public double CurrentHeight { set; get; }

        private bool IsAnimating { set; get; }
        public bool IsOrientationChanged { set; get; }
        /// <summary>
        /// Sets the index to the last position so the next run's increment wraps to zero and the
        /// first item shows first. For example, with 3 items Index becomes 2, and the next run sets
        /// it to 0. The content's binding context is cleared until that run binds an item.
        /// </summary>
        static void ItemChanged(BindableObject view, object oldValue, object newValue)
        {
            if (view is MarqueeView slideShowView)
            {
                if (newValue is IList list)
                {
                    if (list.Count > 0)
                    {
                        slideShowView.Index = list.Count - 1;
                    }
                    else
                    {
                        slideShowView.Index = 0;
                    }
                    if (slideShowView.Content != null)
                        slideShowView.Content.BindingContext = "";
                }
            }
        }
        protected override void OnChildMeasureInvalidated()
        {
            base.OnChildMeasureInvalidated();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Nothing restarts unless an IDeviceOrientation service is registered.
            var deviceService = DependencyService.Get<IDeviceOrientation>();
            if (deviceService != null)
            {
                var orientation = deviceService.GetOrientation();
                // A new run starts only when neither dimension is -1 and both differ from the
                // recorded size.
                if (Width != -1 && Height != -1 && Width != CurrentWidth && Height != CurrentHeight)
                {
                    CurrentWidth = width;
                    CurrentHeight = height;
                    CreateAnimation();
                }
            }
        }
        /// <summary>
        /// Each run calls itself again from its finished callback, so runs form an endless chain
        /// that stops only when an animation ends cancelled.
        /// </summary>
        public async Task CreateAnimation()
        {
            // The rest of the method runs as a continuation after a one-millisecond delay.
            await Task.Delay(1);
            if (ItemsSource is IList list)
            {
                if (list.Count > 0)
                {
                    if (Index == list.Count - 1)
                    {
                        Index = 0;
                    }
                    else
                    {
                        Index += 1;
                    }
                    // ChangeWord binds the item and returns it; the item is then read as a string
                    // and measured in text elements, so combined characters count once.
                    var stringInfo = new StringInfo(ChangeWord(Index, this) as string);
                    var length = stringInfo.LengthInTextElements;
                    var height = Height;
                    var width = Width;
                    // Estimated text width: 6.41605 per text element, so 10 elements give about
                    // 64.16.
                    var wordSize = length * 6.41605;
                    var fontSize = 9.25;
                    var animation = new Animation();
                    var animationDirection = SetDirectionStart(Direction, this, width, height, wordSize, fontSize);
                    animation.Add(0, 1, animationDirection);
                    uint max = 0;
                    if (Direction == MarqueeDirection.UpToDown || Direction == MarqueeDirection.DownToUp)
                        max = (uint)((height + fontSize) / 0.05);
                    else
                        max = (uint)((width + wordSize) / 0.05);
                    // Ticks every 16 ms. The repeat callback returns false, so each run plays
                    // once, and the finished callback drives the chain.
                    animation.Commit(this, "Marquee", 16, max, Easing.Linear, (t, IsCancelled) =>
                    {
                        // Puts the content back at the run's start position before the next item
                        // is bound.
                        switch (this.Direction)
                        {
                            case MarqueeDirection.DownToUp:
                                Content.TranslationY = height;
                                break;
                            case MarqueeDirection.UpToDown:
                                Content.TranslationY = -fontSize;
                                break;
                            case MarqueeDirection.RightToLeft :
                                Content.TranslationX = width;
                                break;
                            case MarqueeDirection.LeftToRight:
                                Content.TranslationX = -wordSize;
                                break;
                        }
                        
                        if (!IsCancelled)
                        {
                            CreateAnimation();
                        }
                    }, () => { return false; });
                }
            }
        }

        /// <summary>
        /// Binds the item at the given index to the content, or an empty string when the list is
        /// empty, then returns that item.
        /// </summary>
        static object ChangeWord(int index, MarqueeView view)
        {
            var list = view.ItemsSource as IList;
            if (list != null)
            {
                if (list.Count > 0)
                {
                    view.Content.BindingContext = list[index];
                }
                else
                {
                    view.Content.BindingContext = "";
                }
            }
            return list[index];
        }

        /// <summary>
        /// Horizontal runs end at minus the word width and vertical runs end at minus the font
        /// size (9.25).
        /// </summary>
        static Animation SetDirectionStart(MarqueeDirection direction, MarqueeView usedView, double width, double height, double wordSize, double fontSize)
        {
            switch (direction)
            {
                case MarqueeDirection.DownToUp:
                    return new Animation((t) =>
                    {
                        usedView.Content.TranslationY = t;
                    }, height, -fontSize, Easing.Linear);
                case MarqueeDirection.UpToDown:
                    return new Animation((t) =>
                    {
                        usedView.Content.TranslationY = t;
                    }, -fontSize, height, Easing.Linear);
                case MarqueeDirection.RightToLeft:
                    return new Animation((t) =>
                    {
                        usedView.Content.TranslationX = t;
                    }, width, -wordSize, Easing.Linear);
                case MarqueeDirection.LeftToRight:
                    return new Animation((t) =>
                    {
                        usedView.Content.TranslationX = t;
                    }, -wordSize, width, Easing.Linear);
            }
            // Any direction value outside the four handled ones yields no animation.
            return null;
        }
    }
}

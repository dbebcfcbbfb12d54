/*
 * A Button subclass that exposes four bindable properties: a measure style, an axis value array
 * that defaults to three zeros, a point title and an animation flag. Changing the animation flag
 * starts or stops a looping pulse on the button. Each setter returns early when the value is
 * unchanged, and otherwise calls SetValue and then raises property-change notification.
 */
using System;

namespace PrideTro.Calibration
{
    /// <summary>
    /// 自定义按钮,使用继承自原生按钮
    /// </summary>
    public partial class CustomButton : Button
    {
        public CustomButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 按钮类型:X-中心,X-左侧,X-右侧,Y-中心,Y-左侧,Y-右侧,中心,自定义
        /// </summary>
        public MeasureStyle MeasureStyle
        {
            get => (MeasureStyle)GetValue(MeasureStyleProperty);
            set
            {
                // Returning early on an equal value prevents a redundant change notification.
                if (MeasureStyle == value)
                    return;
                SetValue(MeasureStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty MeasureStyleProperty =
            BindableProperty.Create(nameof(MeasureStyle), typeof(MeasureStyle), typeof(CustomButton), MeasureStyle.X_Center, BindingMode.TwoWay);

        /// <summary>
        /// 点击之后传出的x,y坐标数组
        /// </summary>
        public double[] AxisValue
        {
            get => (double[])GetValue(AxisValueProperty);
            set
            {
                // object.Equals compares arrays by reference, so assigning a new array with the
                // same numbers still counts as a change, while editing the current array's
                // elements in place raises nothing.
                if (object.Equals(AxisValue, value))
                    return;
                SetValue(AxisValueProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty AxisValueProperty =
            BindableProperty.Create(nameof(AxisValue), typeof(double[]), typeof(CustomButton), new double[3], BindingMode.TwoWay);

        /// <summary>
        /// 出厂点位名称
        /// </summary>
        public string PointTitle
        {
            get => (string)GetValue(PointTitleProperty);
            set
            {
                if (string.Equals(PointTitle, value, StringComparison.Ordinal))
                    return;
                SetValue(PointTitleProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PointTitleProperty =
            BindableProperty.Create(nameof(PointTitle), typeof(string), typeof(CustomButton), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// 动画状态,true请求动画,false取消动画
        /// </summary>
        public bool AnimationIsEnable
        {
            get => (bool)GetValue(AnimationIsEnableProperty);
            set
            {
                if (AnimationIsEnable == value)
                    return;
                SetValue(AnimationIsEnableProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The callback runs only when the stored value actually changes, so setting true twice
        /// does not start a second animation.
        /// </summary>
        public static readonly BindableProperty AnimationIsEnableProperty =
            BindableProperty.Create(nameof(AnimationIsEnable), typeof(bool), typeof(CustomButton), false, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var button = bindable as CustomButton;
                //设置缩放动画
                if (newValue is true)
                {
                    var rootAnimation = new Animation();
                    // Opacity rises from 0.5 to 1 over the same span in which the scale grows from
                    // 1 to 1.2, so the button brightens while it swells.
                    var opacityAnimation = new Animation(v => button.Opacity = v, 0.5, 1);
                    var scaleAnimation = new Animation(v => button.Scale = v, 1, 1.2);

                    rootAnimation.Add(0, 1, opacityAnimation);
                    rootAnimation.Add(0, 1, scaleAnimation);
                    // The animation ticks every 16 ms and lasts 1000 ms, and the repeat callback
                    // always returns true, so it loops once per second. The finished callback
                    // restores opacity and scale to 1, including when the animation is aborted.
                    rootAnimation.Commit(button, "ChildAnimations", 16, 1000, null, (v, h) => { button.Opacity = 1; button.Scale = 1; }, () => true);
                }
                else
                    button.AbortAnimation("ChildAnimations");
            });
    }
}

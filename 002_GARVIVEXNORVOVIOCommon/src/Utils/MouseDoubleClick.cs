/*
 * Attached properties that run an ICommand when a Control is double-clicked on a Telerik grid
 * cell. Setting Command triggers CommandChanged, which subscribes the control's MouseDoubleClick
 * event; the handler then reads Command and CommandParameter back from the same control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common.Utils
{
    public class MouseDoubleClick
    {
        /// <summary>
        /// The change callback is what subscribes the event, so binding Command is enough to switch
        /// the behaviour on.
        /// </summary>
        public static DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(MouseDoubleClick), new UIPropertyMetadata(CommandChanged));

        //设置命令参数属性
        public static DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(MouseDoubleClick), new UIPropertyMetadata(null));


        //设置对应命令属性
        public static void SetCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(CommandProperty, value);
        }
        //设置对应命令参数
        public static void SetCommandParameter(DependencyObject target, Object value)
        {
            target.SetValue(CommandParameterProperty, value);
        }
        //获取对应命令参数
        public static Object GetCommandParameter(DependencyObject target)
        {
            return target.GetValue(CommandParameterProperty);

        }
        /// <summary>
        /// Only a change from null to a command subscribes and only a change back to null
        /// unsubscribes, so replacing one command with another keeps a single subscription. Targets
        /// that are not Controls are ignored.
        /// </summary>
        private static void CommandChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Control control = target as Control;
            if (control != null)
            {
                if ((e.NewValue != null) && (e.OldValue == null))
                {
                    control.MouseDoubleClick += OnMouseDoubleClick;
                }
                else if ((e.NewValue == null) && (e.OldValue != null))
                {
                    control.MouseDoubleClick -= OnMouseDoubleClick;
                }
            }
        }

        private static void OnMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            Control control = sender as Control;
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            // Walks up from the clicked element to the enclosing GridViewCell; clicks outside any
            // cell, such as on a header, find none and run nothing.
            GridViewCell gridViewCell = fe.ParentOfType<GridViewCell>();
            // A cell in edit mode keeps its double-click, so editing a value does not also fire
            // the command.
            if (control != null && gridViewCell != null && gridViewCell.IsInEditMode == false)
            {
                ICommand command = (ICommand)control.GetValue(CommandProperty);
                object commandParameter = control.GetValue(CommandParameterProperty);

                // The command runs only if CanExecute accepts the same parameter.
                if (command.CanExecute(commandParameter))
                {
                    command.Execute(commandParameter);
                }
            }
        }
    }
}

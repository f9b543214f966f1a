/*
 * Keeps a ListView of PlannedScheduleItem rows returning to a designated hold item and keeps group
 * headers pinned near its top while scrolling. The hold item arrives through the HoldItem attached
 * property and is stored statically. It is selected 50 ms after being set, and again whenever
 * three minutes pass with no keyboard focus, mouse capture or selection change on the list. On
 * each layout pass, the blockOfGroup header of the group holding the row nearest 60 pixels below
 * the top is pinned under that row or realigned with its group, and headers of later groups are
 * moved back onto their groups.
 */
using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using RALDATIA.Agent.Shared;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.Behaviours
{
    public class ListViewContentHistoryBehaviour : Behavior<ListView>
    {
        #region Public Dependency

        /// <summary>
        /// Each PlannedScheduleItem value set here is copied into the static _holdItem, which every
        /// instance of the behaviour shares.
        /// </summary>
        public static readonly DependencyProperty HoldItemProperty =
            DependencyProperty.RegisterAttached(
                "HoldItem",
                typeof(PlannedScheduleItem),
                typeof(ListViewContentHistoryBehaviour),
                new UIPropertyMetadata(
                    null,
                    OnHoldItemChanged));

        public static void SetHoldItem(DependencyObject element, PlannedScheduleItem value)
        {
            element.SetValue(HoldItemProperty, value);
        }
        public static PlannedScheduleItem GetHoldItem(DependencyObject element)
        {
            return (PlannedScheduleItem)element.GetValue(HoldItemProperty);
        }
        private static void OnHoldItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A null value skips this block, so the previously stored hold item stays in effect.
            if (e.NewValue is PlannedScheduleItem)
            {
                _holdItem = (PlannedScheduleItem)e.NewValue;
                // The 50 ms delay runs before selecting; _this is null until some behaviour has
                // been attached, and then nothing is selected.
                Application.Current.Dispatcher.Invoke(async () => {
                    await System.Threading.Tasks.Task.Delay(50);
                    _this?.SelectInactivityItem();
                });
            }
                
        }
        #endregion

        private static PlannedScheduleItem _holdItem;
        /// <summary>
        /// Assigned in OnAttached, so when several lists use the behaviour only the last one
        /// attached reacts to HoldItem changes.
        /// </summary>
        private static ListViewContentHistoryBehaviour _this;
        private DispatcherTimer _inactivityTimer;

        protected override void OnAttached()
        {
            this.AssociatedObject.LayoutUpdated += OnLayoutUpdated;
            this.AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
            this.AssociatedObject.GotMouseCapture += AssociatedObject_GotMouseCapture;
            this.AssociatedObject.GotKeyboardFocus += AssociatedObject_GotKeyboardFocus;
            _inactivityTimer = new DispatcherTimer();
            // Three minutes is the idle period; the three input handlers restart the timer, and
            // the tick stops it so it fires once per idle period.
            _inactivityTimer.Interval = TimeSpan.FromMinutes(3);
            _inactivityTimer.Tick += _inactivityTimer_Tick;
            ListViewContentHistoryBehaviour._this = this;
        }


        private void _inactivityTimer_Tick(object sender, EventArgs e)
        {
            _inactivityTimer.Stop();
            SelectInactivityItem();
        }

        private void AssociatedObject_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _inactivityTimer.Stop();
            _inactivityTimer.Start();
        }

        private void AssociatedObject_GotMouseCapture(object sender, MouseEventArgs e)
        {
            _inactivityTimer.Stop();
            _inactivityTimer.Start();
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _inactivityTimer.Stop();
            _inactivityTimer.Start();
            
        }

        /// <summary>
        /// Returns early when there is no hold item or it is already selected, so repeated ticks do
        /// nothing once it is shown.
        /// </summary>
        private void SelectInactivityItem()
        {
            if (_holdItem == null || _holdItem == AssociatedObject.SelectedItem)
                return;
            
            // The last realized container is both a scroll target and, through its ActualHeight,
            // the row height for the threshold below; with no realized containers nothing happens.
            List<ListViewItem> childs = AssociatedObject.GetChildsOfType<ListViewItem>().ToList();
            ListViewItem plannedScheduleItem = childs.LastOrDefault();
            if (plannedScheduleItem == null)
            {
                return;
            }
            // Scrolling to the last item first means the later scroll to _holdItem moves back up
            // to it; UpdateLayout after each scroll makes the container positions current before
            // they are read.
            AssociatedObject.ScrollIntoView(plannedScheduleItem.DataContext);
            AssociatedObject.UpdateLayout();
            AssociatedObject.SelectedItem = _holdItem;
            AssociatedObject.ScrollIntoView(_holdItem);
            AssociatedObject.UpdateLayout();
            // Finds the container by ScheduleItem.ContentId and the calendar date of Start.
            var holdItem = AssociatedObject.FindVisualChildren<ListViewItem>().FirstOrDefault(i => ((PlannedScheduleItem)i.DataContext).ScheduleItem.ContentId == _holdItem.ScheduleItem.ContentId && ((PlannedScheduleItem)i.DataContext).Start.Date == _holdItem.Start.Date);
            if (holdItem != null)
            {
                var delta = GetYOffset(holdItem);
                // Example: rows 40 high give a limit of 80; a hold container at Y 30 is under it,
                // so the first container between -80 and 0 is scrolled into view.
                var limit = plannedScheduleItem.ActualHeight * 2;

                if (delta < limit)
                {
                    holdItem = AssociatedObject.FindVisualChildren<ListViewItem>().FirstOrDefault(i => -limit <= GetYOffset(i) && 0 >= GetYOffset(i));
                    if (holdItem != null)
                    {
                        AssociatedObject.ScrollIntoView(holdItem.DataContext);
                        AssociatedObject.UpdateLayout();
                    }
                }
            }
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            ListViewItem itemToOffset;
            FrameworkElement stickyGroupHeader = null;

            //find item
            itemToOffset = this.GetItemAtMinimumYOffset<ListViewItem>();
            // With no realized containers there is nothing to pin.
            if (itemToOffset == null) return;

            //find groups in order
            List<GroupItem> groupHeaders = this.AssociatedObject.FindVisualChildren<GroupItem>().OrderBy(GetYOffset).ToList();

            //calculate offset
            var yOffset = GetYOffset(itemToOffset);

            var stickyTest = itemToOffset.FindVisualAncestor<GroupItem>();
            var stikyHeader = stickyTest.GetChildsOfType<Border>().FirstOrDefault(i => i.Name == "blockOfGroup");
            var yOffsetItemTest = GetYOffset(stickyTest);
            // GetYOffset includes render transforms, so this already contains any shift from
            // earlier passes, and each correction is relative to it.
            var yOffsetHeader = GetYOffset(stikyHeader);
            var heightGroup = stickyTest.ActualHeight;
            var yOffsetGroup = yOffsetHeader - yOffsetItemTest;

            //apply render transform if we're part-way through a group
            if (yOffsetHeader < itemToOffset.ActualHeight)
            {
                var offset = yOffsetHeader - itemToOffset.ActualHeight+2;
                SetGroupItemOffset(stikyHeader, offset);

            }
            else if (yOffsetItemTest < 0)
            {
                var offset = yOffsetHeader - yOffsetItemTest;
                SetGroupItemOffset(stikyHeader, offset);
            }
            else if (yOffsetGroup > 0 && (yOffsetGroup-1) < stikyHeader.ActualHeight)
            {
                
                SetGroupItemOffset(stikyHeader, yOffsetGroup);
            }
            else
            {
                SetGroupItemOffset(stikyHeader, -(yOffsetItemTest - yOffsetHeader));
            }


            //reset any groups displaced by code above
            var lastIndex = groupHeaders.IndexOf(stickyTest) + 1;
            for (int i = lastIndex; i < groupHeaders.Count; i++)
            {
                var group = groupHeaders[i];
                var editableHeader = group.GetChildsOfType<Border>().FirstOrDefault(i => i.Name == "blockOfGroup");
                var yOffsetItem = GetYOffset(group);
                var yOffsetHeader2 = GetYOffset(editableHeader);

                if (yOffsetItem == yOffsetHeader2)
                    continue;

                var deltaReset = yOffsetHeader2 - yOffsetItem;
                SetGroupItemOffset(editableHeader, deltaReset);
            }

            //reset the last one
            if (stickyGroupHeader != null)
            {
                stickyGroupHeader.RenderTransform = null;
            }
        }
        /// <summary>
        /// Returns the element whose offset is closest to 60 pixels below the top, with later
        /// elements winning ties through &lt;=. Offsets 0, 50 and 100 give -60, -10 and 40, so the
        /// one at 50 is chosen; with no elements the result is default.
        /// </summary>
        private T GetItemAtMinimumYOffset<T>() where T : UIElement
        {
            double minimumY = Double.MaxValue;
            T item = default(T);

            foreach (var child in AssociatedObject.FindVisualChildren<T>())
            {
                var yOffset = GetYOffset(child) - 60;
                if (Math.Abs(yOffset) <= Math.Abs(minimumY))
                {
                    minimumY = yOffset;
                    item = child;
                }
            }

            return item;
        }

        /// <summary>
        /// The shift is cumulative because offset is subtracted from the existing Y; Z index 999
        /// draws the header above neighbouring items.
        /// </summary>
        private void SetGroupItemOffset(FrameworkElement groupHeader, double offset)
        {
            //apply RenderTransform/Canvas.ZIndex to the uicontrols that we need to collapse
            if ((groupHeader.RenderTransform as TranslateTransform) == null)
                groupHeader.RenderTransform = new TranslateTransform();
            
            Canvas.SetZIndex(groupHeader, 999);

            ((TranslateTransform)groupHeader.RenderTransform).Y -= offset;
        }

        /// <summary>
        /// Vertical position of the element's origin relative to the ListView, render transforms
        /// included.
        /// </summary>
        private double GetYOffset(UIElement uiElement)
        {
            var matrixTransform = (MatrixTransform)uiElement.TransformToVisual(this.AssociatedObject);
            return matrixTransform.Matrix.OffsetY;
        }

    }
}

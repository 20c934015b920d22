/*
 * Grid-based tab control that expects one SgTabHeaders child holding SgTabHeaderItem entries and
 * one SgTabDetails child holding SgTabDetailItem pages. When the control gets a parent, it pairs
 * headers with details by position and selects the first header. A tapped header item calls
 * UpDateUISelection with its own Id, which recolors the headers and shows only the paired detail
 * page. Children are located by exact runtime type, so subclasses of these types are not matched,
 * and First throws if either container is missing.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using System;
        using Xamarin.Forms;
        using System.Collections.Generic;
        using System.Linq;

        public class SgTab : Grid
        {
                /// <summary>
                /// Maps each header item's element Id to the Id of its paired detail item. It is
                /// filled only in OnParentSet.
                /// </summary>
                IDictionary<Guid,Guid> dict = new Dictionary<Guid, Guid>();

                public SgTab()
                {
                }

                /// <summary>
                ///　タブヘッダとタブ明細の表示をする.
                /// </summary>
                public void UpDateUISelection(Guid HeaderId)
                {
                        Guid DetailId;
                        // An Id with no pairing, such as one from an item added after OnParentSet
                        // ran, changes nothing.
                        if(dict.TryGetValue(HeaderId, out DetailId))
                        {
                                // タブヘッダを更新～
                                Console.WriteLine(HeaderId);
                                UpdateTabHeader(HeaderId);

                                // タブ明細を更新～
                                Console.WriteLine(DetailId);
                                UpdateTabDetail(DetailId);
                        }
                }

                /// <summary>
                /// タブヘッダの背景色を変更する.
                /// </summary>
                private void UpdateTabHeader(Guid HeaderId)
                {
                        ((this.Children.First(c => c.GetType() == typeof(SgTabHeaders)) as SgTabHeaders).Children.Where(t => t.Id == HeaderId).FirstOrDefault()
                                as SgTabHeaderItem)
                                .UpDateTabHeaderSelection(isSelected : true);

                        // Every other header child is reset to its unselected color, so only the
                        // tapped header keeps the selected color.
                        foreach(var headerItem in (this.Children.First(c => c.GetType() == typeof(SgTabHeaders)) as SgTabHeaders).Children.Where(t => t.Id != HeaderId).ToList())
                        {
                                ((this.Children.First(c => c.GetType() == typeof(SgTabHeaders)) as SgTabHeaders).Children.Where(t => t.Id == headerItem.Id).FirstOrDefault()
                                        as SgTabHeaderItem)
                                        .UpDateTabHeaderSelection(isSelected : false);
                        }

                }

                /// <summary>
                /// タブ明細ををClickしたTabヘッダに連動して、表示にする～
                /// </summary>
                private void UpdateTabDetail(Guid DetailId)
                {
                        (this.Children.First(c => c.GetType() == typeof(SgTabDetails)) as SgTabDetails).Children
                                .Where(t => t.Id != DetailId)
                                .All(t => {
                                        // All is used only to run this side effect on each item.
                                        // The lambda always returns true, so the walk never stops
                                        // early.
                                        t.IsVisible = false;
                                        return true;
                                });

                        (this.Children.First(c => c.GetType() == typeof(SgTabDetails)) as SgTabDetails).Children.Where(t => t.Id == DetailId).FirstOrDefault().IsVisible = true;
                }

                protected override void OnParentSet()
                {
                        base.OnParentSet();

                        // Both lists keep child order, and that order is what ties the nth header
                        // to the nth detail. The header and detail children must already be in
                        // place when the tab is attached, because the pairing is built only here.
                        var headers = (this.Children.First(c => c.GetType() == typeof(SgTabHeaders)) as SgTabHeaders).Children
                                .Where(c => c.GetType() == typeof(SgTabHeaderItem))
                                .Select(c => (SgTabHeaderItem)c)
                                .ToList();

                        var details = (this.Children.First(c => c.GetType() == typeof(SgTabDetails)) as SgTabDetails).Children
                                .Where(c => c.GetType() == typeof(SgTabDetailItem))
                                .Select(c => (SgTabDetailItem)c)
                                .ToList();

                        // With headers A, B and details X, Y, this loop maps A to X and B to Y.
                        // Tapping B then colors B as selected and A as unselected, hides X and
                        // shows Y.
                        for(int i = 0; i < headers.Count; i++)
                        {
                                var header = headers[i];
                                var detail = details[i];

                                dict[header.Id] = detail.Id;
                        }

                        // Starts with the first header selected and its paired detail visible.
                        UpDateUISelection(headers.FirstOrDefault().Id);
                }
        }
}

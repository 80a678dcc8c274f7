/*
 * Maps an ordered list of page content transforms onto the four page objects of a flipping book.
 * At the start of a turn, every content slot is first parked back in PageContainer. Then four
 * consecutive PageItems around currentPage are chosen according to the flip direction and parented
 * to Left/Right and LeftNext/RightNext. PageTurnEnd handles a completed turn and PageUnTurn
 * handles a cancelled one; each moves or parks those same four contents. The four content fields
 * are the state shared between these calls, so PageTurnStart has to run before either of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaInterface;
namespace VELNOZO
{
	public class VELNOZOBook : Book
	{
		/// <summary>
		/// Read-only view of the base flip direction, exposed for the inspector.
		/// </summary>
		[AdvancedInspector.Inspect]
		public FlipMode FileMode {
			get {
				return this.mode;
			}
		}

		/// <summary>
		/// Holding parent for content that is not currently placed on any page.
		/// </summary>
		public Transform PageContainer;
		public Transform LeftContent;
		public Transform RightContent;
		public Transform LeftNextContent;
		public Transform RightNextContent;

		[AdvancedInspector.Inspect]
		protected void InitialPageItems ()
		{
			if (currentPage >= PageItems.Count) {
				
			}
		}

		/// <summary>
		/// Example with currentPage 6: LeftNext gets PageItems[3], Left gets [4], Right gets [5]
		/// and RightNext gets [6]; any index outside the list leaves that slot null.
		/// </summary>
		protected void TurnPageLeftToRight (bool turning)
		{
			// Every slot is parked and cleared first, so no item stays under a page object from
			// the previous layout and any slot with no valid index below stays null.
			if (LeftContent != null) {
				LeftContent.SetParent (PageContainer.transform, false);
				LeftContent = null;
			}
			if (RightContent != null) {
				RightContent.SetParent (PageContainer.transform, false);
				RightContent = null;
			}
			if (LeftNextContent != null) {
				LeftNextContent.SetParent (PageContainer.transform, false);
				LeftNextContent = null;
			}
			if (RightNextContent != null) {
				RightNextContent.SetParent (PageContainer.transform, false);
				RightNextContent = null;
			}
			int lNextPageIndex = currentPage - 3;
			if (lNextPageIndex >= 0 && lNextPageIndex < PageItems.Count) {
				//左           下一页
				LeftNextContent = PageItems [lNextPageIndex];
			}
			int lPageIndex = currentPage - 2;
			if (lPageIndex >= 0 && lPageIndex < PageItems.Count) {
				//左             当前页
				LeftContent = PageItems [lPageIndex];
			}
			int rPageIndex = currentPage - 1;
			if (rPageIndex >= 0 && rPageIndex < PageItems.Count) {
				//右             当前页
				RightContent = PageItems [rPageIndex];
			}
			int rNextPageIndex = currentPage;
			if (rNextPageIndex >= 0 && rNextPageIndex < PageItems.Count) {
				//右             上一页
				RightNextContent = PageItems [rNextPageIndex];
			}
			// Left and Right receive content only while turning; otherwise LeftContent and
			// RightContent are still recorded but stay in PageContainer.
			if (turning) {
				if (LeftContent != null) {
					LeftContent.SetParent (Left.transform, false);
				}
				if (RightContent != null) {
					RightContent.SetParent (Right.transform, false);
				}
			}

			if (LeftNextContent != null) {
				LeftNextContent.SetParent (LeftNext.transform, false);
			}
			if (RightNextContent != null) {
				RightNextContent.SetParent (RightNext.transform, false);
			}
		}

		/// <summary>
		/// Mirror of the left-to-right case shifted forward: with currentPage 4, LeftNext gets
		/// PageItems[3], Left [4], Right [5] and RightNext [6].
		/// </summary>
		protected void TurnPageRightToLeft (bool turning)
		{
			if (LeftContent != null) {
				LeftContent.SetParent (PageContainer.transform, false);
				LeftContent = null;
			}
			if (RightContent != null) {
				RightContent.SetParent (PageContainer.transform, false);
				RightContent = null;
			}
			if (LeftNextContent != null) {
				LeftNextContent.SetParent (PageContainer.transform, false);
				LeftNextContent = null;
			}
			if (RightNextContent != null) {
				RightNextContent.SetParent (PageContainer.transform, false);
				RightNextContent = null;
			}
			int lNextPageIndex = currentPage - 1;
			if (lNextPageIndex >= 0 && lNextPageIndex < PageItems.Count) {
				//左           下一页
				LeftNextContent = PageItems [lNextPageIndex];
			}
			int lPageIndex = currentPage;
			if (lPageIndex >= 0 && lPageIndex < PageItems.Count) {
				//左             当前页
				LeftContent = PageItems [lPageIndex];
			}
			int rPageIndex = currentPage + 1;
			if (rPageIndex >= 0 && rPageIndex < PageItems.Count) {
				//右             当前页
				RightContent = PageItems [rPageIndex];
			}
			int rNextPageIndex = currentPage + 2;
			if (rNextPageIndex >= 0 && rNextPageIndex < PageItems.Count) {
				//右             上一页
				RightNextContent = PageItems [rNextPageIndex];
			}
			if (turning) {
				if (LeftContent != null) {
					LeftContent.SetParent (Left.transform, false);
				}
				if (RightContent != null) {
					RightContent.SetParent (Right.transform, false);
				}
			}

			if (LeftNextContent != null) {
				LeftNextContent.SetParent (LeftNext.transform, false);
			}
			if (RightNextContent != null) {
				RightNextContent.SetParent (RightNext.transform, false);
			}
		}
		
		/// <summary>
		/// Page contents in reading order, indexed relative to currentPage by the turn methods.
		/// </summary>
		public List<Transform> PageItems = new List<Transform> ();

		/// <summary>
		/// Walks from the last child down to index 0, because each SetParent removes a child from
		/// page0 and would shift the indices still to be visited; Shadow and ShadowLTR stay on
		/// page0.
		/// </summary>
		public void ReparentChildren (Transform page0, Transform page1)
		{
			var lNum = page0.childCount;
			for (int i = lNum - 1; i >= 0; --i) {
				var lChild = page0.GetChild (i);
				if (lChild != Shadow && lChild != ShadowLTR) {
					lChild.SetParent (page1, false);
				}
			}
		}


		#region implemented abstract members of Book
		/// <summary>
		/// Passes turning = true so the turning pages also carry their content during the
		/// animation.
		/// </summary>
		public override void PageTurnStart ()
		{
			if (this.mode == FlipMode.LeftToRight) {
				this.TurnPageLeftToRight (true);
			} else {
				this.TurnPageRightToLeft (true);
			}
		}

		/// <summary>
		/// In a completed left-to-right turn, the old left page ends up on RightNext and LeftNext
		/// keeps its content; the right pair is parked and cleared. The right-to-left branch does
		/// the reverse: the right page moves to LeftNext.
		/// </summary>
		public override void PageTurnEnd ()
		{
			if (this.mode == FlipMode.LeftToRight) {
				
				if (LeftNextContent != null) {
					LeftNextContent.SetParent (LeftNext.transform, false);
				}
				if (LeftContent != null) {
					LeftContent.SetParent (RightNext.transform, false);
				}
				if (RightContent != null) {
					RightContent.SetParent (PageContainer, false);
					RightContent = null;
				}
				if (RightNextContent != null) {
					RightNextContent.SetParent (PageContainer, false);
					RightNextContent = null;
				}
				
			} else {
				if (RightContent != null) {
					RightContent.SetParent (LeftNext.transform, false);
				}
				if (RightNextContent) {
					RightNextContent.SetParent (RightNext.transform, false);
				}
				if (LeftContent != null) {
					LeftContent.SetParent (this.PageContainer, false);
					LeftContent = null;
				}
				if (LeftNextContent != null) {
					LeftNextContent.SetParent (this.PageContainer, false);
					LeftNextContent = null;
				}
			}
		}

		/// <summary>
		/// A cancelled turn parks the pair that was being brought in and puts the page that was
		/// lifted back onto the static side it came from.
		/// </summary>
		public override void PageUnTurn ()
		{
			if (this.mode == FlipMode.LeftToRight) {
				if (LeftContent != null) {
					LeftContent.SetParent (PageContainer.transform, false);
					LeftContent = null;
				}
				if (LeftNextContent != null) {
					LeftNextContent.SetParent (PageContainer.transform, false);
					LeftNextContent = null;
				}
				if (RightContent) {
					RightContent.SetParent (LeftNext.transform, false);
				}
				if (RightNextContent) {
					RightNextContent.SetParent (RightNext.transform, false);
				}


			} else {
				if (RightContent != null) {
					RightContent.SetParent (PageContainer.transform, false);
					RightContent = null;
				}
				if (RightNextContent != null) {
					RightNextContent.SetParent (PageContainer.transform, false);
					RightNextContent = null;
				}
				if (LeftContent) {
					LeftContent.SetParent (RightNext.transform, false);
				}
				if (LeftNextContent) {
					LeftNextContent.SetParent (LeftNext.transform, false);
				}
			}
		}
		#endregion
		
	}
}

namespace WelraLix
{
	using System;
	using System.Collections.Generic;

	public class PagedResult<T>
	{
		public int PageSize { get; private set; }

		public int Pages { get; private set; }

		public int CurrentPageIndex { get; private set; }

		public IEnumerable<T> Data { get; private set; }

		public Int64 TotalItems { get; set; }

		public PagedResult(IEnumerable<T> data, Int64 totalItems, int pages , int pageSize , int currentPageIndex)
		{
			this.Data = data;
			this.TotalItems = totalItems;
			this.Pages = pages;
			this.PageSize = pageSize;
			this.CurrentPageIndex= currentPageIndex;
		}
	}
}

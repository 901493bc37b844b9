/*
 * One page of records of type T, with page index, page size and the overall result count.
 */
namespace DriverApp.Services.Api.Dto
{
using System.Collections.Generic;

    public class PagedListResult<T>
    {
        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public List<T> Records { get; set; }

        public int TotalResults { get; set; }
    }
}

/*
 * Response shape returning a list of NewsData entries named newsData.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface NewsResponseEntity
    {
		System.Collections.Generic.List<NewsData> newsData{get;set;}
    }
}

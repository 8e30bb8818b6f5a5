/*
 * Declares a result holding one list of story data.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response
{
    public interface StoryDataResponseEntity
    {
        List<StoryData> storyDataResponses { get; set; }
    }
}

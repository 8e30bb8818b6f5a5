/*
 * Response shape with bonus id, cycle, total login days, next bonus id and last bonus time.
 */
namespace Niku.Models.Data.Response
{
    public interface LoginBonusResponseEntity
    {
		int loginBonusId { get; set; }
		int cycle { get; set; }
		int totalLoginDays{get;set;}
		int nextLoginBonusId{get;set;}
		System.DateTime lastLoginBonusAt{get;set;}
    }
}

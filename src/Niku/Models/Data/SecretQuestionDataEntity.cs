/*
 * IdentifiableEntity record holding only a question string.
 */
namespace Niku.Models.Data
{
    public interface SecretQuestionDataEntity:IdentifiableEntity
    {
		string question{get;set;}
    }
}

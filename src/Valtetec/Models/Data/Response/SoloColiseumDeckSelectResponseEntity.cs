/*
 * Declares a deck-select result whose oK member is a string, not an int.
 */
namespace Valtetec.Models.Data.Response {
    
    public interface SoloColiseumDeckSelectResponseEntity {
        string oK { get; set; }
    }
}

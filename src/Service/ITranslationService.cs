/*
 * Declares language selection and text lookup by key. One overload adds plural and upper-case
 * switches, and the upper-case switch defaults to false.
 */
namespace LORVAFEN.Service
{
	public interface ITranslationService
    {
        string Language { get; }
        void SetLanguage(string language);
        string GetTranslatedText(string textKey);
        string GetTranslatedText(string key, bool isPlural, bool isUpper = false);
    }
}

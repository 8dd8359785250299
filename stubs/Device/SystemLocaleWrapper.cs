// Stands in for the device plug-in's SystemLocaleWrapper: the language of the current UI culture.
using System.Globalization;

public static class SystemLocaleWrapper {
	public static string GetPreferredLocale() {
		return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
	}
}

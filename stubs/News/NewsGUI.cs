// Stands in for the news (cross-promotion) popup plug-in's NewsGUI: its button names and whether
// the panel is open.
public class NewsGUI {
	public enum ButtonName { HELP, FACEBOOK }

	internal static bool visible;

	public static bool NewsVisible() {
		return visible;
	}
}

/*
 * Builds the app's Xamarin.Forms styles on demand and exposes them both as properties and as one
 * ResourceDictionary. Each style property creates its Style on first read and caches it in a
 * field, except BaseStyle, which is rebuilt on every read. Derived styles chain through BasedOn to
 * BaseStyle or LabelStyle, and reading Resources builds every style it adds. The static Current
 * points at the most recently constructed instance, and FontFamily is static and shared by all
 * instances.
 */
using System.IO;

using Xamarin.Forms;

namespace DraveLio.Common
{
	public class Styles : BindableObject
	{
		/// <summary>
		/// Backs the private resources property, so the built dictionary is stored as a bindable
		/// value on this object rather than in a plain field.
		/// </summary>
		public static readonly BindableProperty ResourcesProperty =
			BindableProperty.Create("ResourcesProperty", typeof(ResourceDictionary), typeof(Styles));

		static string fontFamily = null;

		Style baseStyle;
		Style entryStyle;
		Style buttonStyle;
		Style mainButtonStyle;
		Style labelStyle;
		Style headerLabelStyle;
		Style buttonLabelStyle;
		Style buttonImageStyle;

		Style clickableTextLableStyle;

		/// <summary>
		/// Each constructor overwrites this, so it refers to the last Styles created, not the
		/// first.
		/// </summary>
		public static Styles Current;
		
		public Styles() {
			Current = this;
		}

		ResourceDictionary resources
		{
			get { return (ResourceDictionary) GetValue(ResourcesProperty); }
			set { SetValue(ResourcesProperty, value); }
		}

		public ResourceDictionary Resources
		{
			get {
				// The dictionary is built once, and later reads return the stored one. Add(Style)
				// registers each style as an implicit style keyed by its target type's name, so
				// controls of exactly that type get it without naming a key. Two styles with the
				// same target type would collide on that key. ClickableTextLableStyle is not added
				// here.
				if (resources == null) {
					// Create a new ResourceDictionary when one does not exist
					ResourceDictionary rd = new ResourceDictionary();

					// Add each Style to the ResourceDictionary
					rd.Add(BaseStyle);
					rd.Add(EntryStyle);
					rd.Add(ButtonStyle);
					rd.Add(MainButtonStyle);
					rd.Add(LabelStyle);
					rd.Add(ButtonLabelStyle);
					rd.Add(ButtonImageStyle);
					rd.Add(HeaderLabelStyle);

					resources = rd;
				}
					
				return resources;
			}
		}

		public static string FontFamily
		{
			get {
				// The value is resolved per platform on first read and then cached. The Android
				// value gives the font file and then the family name after '#'. On WinPhone the
				// result is null, so the field stays null and this branch runs again on every
				// read.
				if (fontFamily == null) {
					fontFamily = Device.OnPlatform(
						iOS: "Ubuntu",
						Android: "Ubuntu-B.ttf#Ubuntu",
						WinPhone: null);
				}

				return fontFamily;
			}
		}

		/*
		 * STYLES
		 * ===========================================
		 */
		Style BaseStyle
		{
			get { 
				// This style is not cached. Every read, including each BasedOn in the other
				// styles, gets a fresh Style that only makes the background transparent.
				baseStyle = new Style (typeof(View)) { 
					Setters = { new Setter { Property = View.BackgroundColorProperty, Value = Color.Transparent } }
				};

				return baseStyle;
			}
		}

		public Style EntryStyle
		{
			get {
				if (entryStyle == null) {
					entryStyle = new Style (typeof(Entry)) {
						BasedOn = BaseStyle,
						Setters = {
							new Setter { Property = Entry.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Entry))},
							new Setter { Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
							new Setter { Property = Entry.FontFamilyProperty, Value = FontFamily },
							new Setter { Property = Entry.BackgroundColorProperty, Value = Color.FromHex("#7F90C84D") },
							new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.FromHex("#7FFFFFFF") }
						}
					};
				}

				return entryStyle;
			}
		}

		public Style ButtonStyle
		{
			get {
				if (buttonStyle == null) {
					buttonStyle = new Style (typeof(Button)) {
						BasedOn = BaseStyle,
						Setters = { 
							new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Button))},
							new Setter { Property = Button.MarginProperty, Value = new Thickness(5,5,5,5)},
							new Setter { Property = Button.FontFamilyProperty, Value = FontFamily }
						}
					};
				}
					
				return buttonStyle;
			}
		}

		public Style MainButtonStyle
		{
			get {
				if(mainButtonStyle == null)
				{
					mainButtonStyle = new Style(typeof(CustomControl.MainButton))
					{
						BasedOn = BaseStyle,
						Setters = {
							new Setter {Property = CustomControl.MainButton.BackgroundColorProperty, Value = Color.Transparent},
							new Setter{Property = View.MarginProperty, Value = new Thickness(5, 10, 5, 10)}
						}
					};
				}
				return mainButtonStyle;
			}
		}

		public Style LabelStyle
		{
			get {
				if (labelStyle == null) {
					labelStyle = new Style (typeof(Label)) {
						BasedOn = BaseStyle,
						Setters = {
							new Setter { Property = Label.FontFamilyProperty, Value = FontFamily },
							new Setter { Property = Label.TextColorProperty, Value = Color.White },
							new Setter { Property = Label.BackgroundColorProperty, Value = Color.Transparent },
							new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label))},
						}
					};
				}
					
				return labelStyle;
			}
		}

		public Style HeaderLabelStyle
		{
			get {
				if (headerLabelStyle == null)
				{
					headerLabelStyle = new Style(typeof(CustomControl.HeaderLabel))
					{
						BasedOn = LabelStyle,
						Setters = {
							new Setter { Property = Label.FontSizeProperty, Value = 42},
							new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                            new Setter {Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Fill }
						}
					};
				}

				return headerLabelStyle;
			}
		}

		public Style ButtonLabelStyle {
			get {
				if (buttonLabelStyle == null) {
					buttonLabelStyle = new Style (typeof(CustomControl.ButtonLabel)) {
						BasedOn = LabelStyle,
						Setters = {
							new Setter { Property = Label.FontSizeProperty, Value = 24 },
							new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
							new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
							new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
							new Setter { Property = Label.TextColorProperty, Value = Color.White }
						}
					};
				}

				return buttonLabelStyle;
			}
		}

		public Style ButtonImageStyle {
			get {
				if (buttonImageStyle == null) {
					buttonImageStyle = new Style (typeof(CustomControl.ButtonImage)) {
						BasedOn = BaseStyle,
						Setters = {
							new Setter { Property = Image.SourceProperty, Value = "buttonBorder.png" }
						}
					};
				}

				return buttonImageStyle;
			}
		}

		public Style ClickableTextLableStyle {
			get {
				if (clickableTextLableStyle == null)
				{
					// BasedOn is assigned before Setters is filled, and building LabelStyle reads
					// FontFamily. So by the time the fontFamily field below is read, it has
					// already been resolved, either now or when LabelStyle was first built.
					clickableTextLableStyle = new Style(typeof(Common.Views.NoteLabel))
					{
						BasedOn = LabelStyle,
						Setters = {
							new Setter { Property = Label.FontFamilyProperty, Value = fontFamily },
							new Setter { Property = Label.FontSizeProperty, Value = 24 }
						}
					};
				}

				return clickableTextLableStyle;
			}
		}

	}
}

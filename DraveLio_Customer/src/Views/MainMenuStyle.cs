/*
 * Provides two styles for the main menu. Each derives from a shared base style in Styles.Current
 * and adds only a margin. Each property builds its style on first read and returns the cached
 * object after that; the cache belongs to one MainMenuStyle instance.
 */
using DraveLio.Common;
using DraveLio.Common.CustomControl;
using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class MainMenuStyle
    {
        private Style mainButtonStyle;
        public Style MainMenuButtonStyle
        {
            get
            {
                // Built only on first access. Later reads return this same Style object, so
                // repeated reads never create a second style.
                if (mainButtonStyle == null)
                {
                    // BasedOn keeps every setter of the shared button style; only Margin is set
                    // here, as left 5, top 20, right 5, bottom 10.
                    mainButtonStyle = new Style(typeof(MainButton))
                                          {
                                              BasedOn = Styles.Current.MainButtonStyle,
                                              Setters =
                                                  {
                                                      new Setter
                                                          {
                                                              Property = Button.MarginProperty,
                                                              Value =
                                                                  new Thickness
                                                                      (
                                                                      5,
                                                                      20,
                                                                      5,
                                                                      10
                                                                      )
                                                          }
                                                  }
                                          };
                }
                return mainButtonStyle;
            }
        }

        private Style headerStyle;
        public Style HeaderStyle
        {
            get
            {
                if (headerStyle == null)
                {
                    // The header gets a top margin of 40 against the buttons' 20, so it sits
                    // further below whatever is above it. The left, right and bottom values match
                    // the header label's local margin, apart from its top of 15.
                    headerStyle = new Style(typeof (HeaderLabel))
                                      {
                                          BasedOn = Styles.Current.HeaderLabelStyle,
                                          Setters =
                                              {
                                                  new Setter
                                                      {
                                                          Property = View.MarginProperty,
                                                          Value = new Thickness(5, 40, 5, 20)
                                                      }
                                              }
                                      };
                }

                return headerStyle;
            }
        }
    }
}

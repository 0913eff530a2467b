/*
 * A Label that takes its text in the constructor, and Styles targets this type with a clickable
 * text style.
 */
using System;

using DraveLio.Common.Views;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.CustomControl;

using Xamarin.Forms;
using DraveLio.Common.Resources;

namespace DraveLio.Common.Views
{
	public class NoteLabel : Label
	{
		public NoteLabel(String txt)
		{
			Text = txt;
		}
	}
}

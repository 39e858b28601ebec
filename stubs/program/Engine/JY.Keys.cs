// Engine stand-in (see JY.cs): the engine's keyboard hook for hot keys and push-to-talk. No system-wide
// hook can be had here, so the keys are caught on the window that registers them (its key preview).
// Key names that Windows Forms knows ("F5", "Ctrl+M") are hooked; joystick, mouse and numpad-pad
// names of the hook's other devices have no device behind them here and stay registered only.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace A
{
	public partial class JY
	{
		private class HotKey
		{
			public int Id;
			public Keys Key;
			public HotKeyHandler Callback;
		}

		private readonly List<HotKey> hotKeys = new List<HotKey>();
		private readonly List<Form> hookedForms = new List<Form>();
		private bool talkKeyOn;
		private bool talkKeyDown;
		private Keys talkKey;

		/// <summary>Lets go of every hot key and the push-to-talk key.</summary>
		public void WY()
		{
			lock (sync)
			{
				hotKeys.Clear();
				talkKeyOn = false;
				talkKeyDown = false;
			}
			foreach (Form form in hookedForms)
			{
				form.KeyDown -= OnKeyDown;
				form.KeyUp -= OnKeyUp;
			}
			hookedForms.Clear();
		}

		/// <summary>Joysticks are read without DirectInput (no joystick here).</summary>
		public void NY(bool on)
		{
		}

		/// <summary>Push-to-talk: the microphone is open only while this key is held.</summary>
		public void MY(Control owner, string key)
		{
			Keys parsed;
			if (Parse(key, out parsed))
			{
				lock (sync)
				{
					talkKey = parsed;
					talkKeyOn = true;
					talkKeyDown = false;
				}
				Hook(owner);
			}
		}

		/// <summary>No push-to-talk: the microphone stays open.</summary>
		public void LY()
		{
			lock (sync)
			{
				talkKeyOn = false;
			}
		}

		/// <summary>A hot key: callback gets the id with state 1 when the key goes down and 0 when it comes up.</summary>
		public void MY(Control owner, int id, string key, HotKeyHandler callback)
		{
			Keys parsed;
			if (!Parse(key, out parsed))
			{
				parsed = Keys.None;
			}
			lock (sync)
			{
				hotKeys.Add(new HotKey { Id = id, Key = parsed, Callback = callback });
			}
			if (parsed != Keys.None)
			{
				Hook(owner);
			}
		}

		private static bool Parse(string key, out Keys parsed)
		{
			parsed = Keys.None;
			if (string.IsNullOrEmpty(key))
			{
				return false;
			}
			try
			{
				parsed = (Keys)new KeysConverter().ConvertFromInvariantString(key);
				return parsed != Keys.None;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void Hook(Control owner)
		{
			Form form = owner as Form ?? owner?.FindForm();
			if (form != null && !hookedForms.Contains(form))
			{
				form.KeyPreview = true;
				form.KeyDown += OnKeyDown;
				form.KeyUp += OnKeyUp;
				hookedForms.Add(form);
			}
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			OnKey(e.KeyData, 1);
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			OnKey(e.KeyData, 0);
		}

		private void OnKey(Keys key, int state)
		{
			List<HotKey> hit = new List<HotKey>();
			lock (sync)
			{
				if (talkKeyOn && (key == talkKey || (key & Keys.KeyCode) == talkKey))
				{
					talkKeyDown = state == 1;
				}
				hit.AddRange(hotKeys.FindAll(h => h.Key == key || (state == 0 && h.Key == (key & Keys.KeyCode))));
			}
			foreach (HotKey h in hit)
			{
				h.Callback?.Invoke(h.Id, state);
			}
		}
	}
}

/*
 * Routes hot-key actions, dropped files and file-change notifications for the main form to the
 * preset, effect, background and learning-profile code, and keeps the form's panels in step with
 * them. Handlers that may be raised off the UI thread re-post themselves with BeginInvoke, and the
 * re-posted call does the work on the form's thread. Dropped files are sorted by extension and
 * copied into per-kind folders; a package file is opened first to find out which kind it holds. XM
 * copies the live voice settings into the selected preset's LearningItem and saves the profiles,
 * creating a default profile when there are no profiles or the first has no items. Shared state is
 * reached through static UN members of MJ, JH, GJ, YT and CE rather than through fields of this
 * form.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

using Microsoft.Win32;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Lifetime;

using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.QuickFX;
using ZalriDor.VoiceMorph.PostFX;

namespace A
{
	public partial class WF : System.Windows.Forms.Form
	{
        /// <summary>
        /// Returns a fresh array of ten fixed values on each call, the same length as the arrays
        /// from ebf and ebi; GM passes it to the QJ dialog.
        /// </summary>
        public int[] eax()
        {
            return new int[10] { 30, 60, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
        }

        /// <summary>
        /// Copies ten values from the IB panel found under KD.UN(8234) into a new array, in the
        /// order NN, MN, RN … BN; XM stores the result as the LearningItem's EQ.
        /// </summary>
        public int[] ebf()
        {
            int[] array = new int[10];
            // If no panel is found or it is not an IB, the array is returned as all zeros.
            if (ebp(KD.UN(8234)) is IB iB)
            {
                array[0] = iB.NN;
                array[1] = iB.MN;
                array[2] = iB.RN;
                array[3] = iB.AN;
                array[4] = iB.FN;
                array[5] = iB.TN;
                array[6] = iB.ZN;
                array[7] = iB.GN;
                array[8] = iB.HN;
                array[9] = iB.BN;
            }
            return array;
        }

        /// <summary>
        /// Same pattern as ebf but with the second set of ten IB values (CN … IN); XM stores this
        /// array as EQPre.
        /// </summary>
        public int[] ebi()
        {
            int[] array = new int[10];
            if (ebp(KD.UN(8234)) is IB iB)
            {
                array[0] = iB.CN;
                array[1] = iB.EN;
                array[2] = iB.YN;
                array[3] = iB.XN;
                array[4] = iB.JN;
                array[5] = iB.KN;
                array[6] = iB.QN;
                array[7] = iB.PN;
                array[8] = iB.LN;
                array[9] = iB.IN;
            }
            return array;
        }

        /// <summary>
        /// Makes sure an effect is loaded before it is used: returns false only when the ICN.NN
        /// call fails, and true otherwise, including when no FT is found or the effect is already
        /// marked loaded.
        /// </summary>
        private bool UN(AT effect)
        {
            bool result = true;
            FT fT = YT.UN.ede(effect);
            // The ICN.NN call happens only once per effect: after it succeeds, effect.UN is set,
            // so later calls skip straight to true.
            if (fT != null && (fT.UN || fT.NN) && !effect.UN)
            {
                if (!ICN.NN(fT.NN, string.Empty, fT.MN(), false, true))
                {
                    result = false;
                }
                else
                {
                    effect.UN = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Hot-key handler for fixed actions; only keyState 1 triggers anything, so any other state
        /// (for example a key release) is ignored.
        /// </summary>
        private void LC(int actionId, int keyState)
        {
            // When called from another thread, the same arguments are posted to the UI thread and
            // this call returns; the posted call runs the switch.
            if (InvokeRequired)
            {
                NN method = LC;
                IAsyncResult result = BeginInvoke(method, actionId, keyState);
            }
            else if (1 == keyState)
            {
                switch (actionId)
                {
                    // Action 9 and any id not listed here do nothing.
                    case 9:
                        break;
                    case 4:
                        NM();
                        break;
                    case 5:
                        UM();
                        break;
                    case 6:
                        CM();
                        break;
                    case 7:
                        MM();
                        break;
                    case 8:
                        EM();
                        break;
                    case 10:
                        RM();
                        break;
                    case 11:
                        YM();
                        break;
                    case 12:
                        TK.UN.UN(KD.UN(8864), MJ.UN.WN);
                        break;
                    case 2:
                        BC();
                        break;
                    case 400:
                        VC();
                        break;
                    case 3:
                        IC();
                        break;
                }
            }
        }

        /// <summary>
        /// Toggles through ebd and, when MJ.UN.OC is set, passes sq or ss with a file from the
        /// executable's folder to A.DM.UN.UN; the choice depends on the flag that ebd returns.
        /// </summary>
        private void BC()
        {
            bool flag = ebd();
            if (MJ.UN.OC)
            {
                string fullPath = Path.GetDirectoryName(Application.ExecutablePath);
                fullPath = Path.Combine(fullPath, flag ? KD.UN(8904) : KD.UN(8879));
                if (flag)
                {
                    A.DM.UN.UN(sq, fullPath, (SMN)null);
                }
                else
                {
                    A.DM.UN.UN(ss, fullPath, (SMN)null);
                }
            }
        }

        /// <summary>
        /// Flips MJ.UN.NN through CN first, so the file and the member chosen below follow the new
        /// value, not the old one.
        /// </summary>
        private void IC()
        {
            CN(!MJ.UN.NN);
            if (MJ.UN.OC)
            {
                string fullPath = Path.GetDirectoryName(Application.ExecutablePath);
                fullPath = Path.Combine(fullPath, MJ.UN.NN ? KD.UN(8950) : KD.UN(8927));
                if (MJ.UN.NN)
                {
                    A.DM.UN.UN(su, fullPath, (SMN)null);
                }
                else
                {
                    A.DM.UN.UN(sw, fullPath, (SMN)null);
                }
            }
        }

        private void VC()
        {
            bool flag = ebg();
        }

        /// <summary>
        /// Hot-key handler for quick keys: actionId 13 maps to tm[0], 14 to tm[1], and so on; only
        /// an Active entry is applied, by name, through MN.
        /// </summary>
        private void DC(int actionId, int keyState)
        {
            if (InvokeRequired)
            {
                NN method = DC;
                BeginInvoke(method, actionId, keyState);
            }
            else if (1 == keyState && tm != null)
            {
                QuickKeyInfo quickKeyInfo = tm[actionId - 13];
                if (quickKeyInfo.Active)
                {
                    MN(quickKeyInfo.Name);
                }
            }
        }
        
        /// <summary>
        /// Same as DC for preset quick keys: actionId 200 maps to tn[0], 201 to tn[1]; an Active
        /// entry is applied through EN.
        /// </summary>
        private void WC(int actionId, int keyState)
        {
            if (InvokeRequired)
            {
                NN method = WC;
                IAsyncResult result = BeginInvoke(method, actionId, keyState);
            }
            else if (1 == keyState && tn != null)
            {
                QuickKeyInfo quickKeyInfo = tn[actionId - 200];
                if (quickKeyInfo.Active)
                {
                    EN(quickKeyInfo.Name);
                }
            }
        }

        /// <summary>
        /// Unlike the other hot-key handlers, this one does not check keyState, so every event it
        /// receives calls NN with MJ.UN.MN.
        /// </summary>
        private void SC(int actionId, int keyState)
        {
            if (InvokeRequired)
            {
                NN method = SC;
                IAsyncResult result = BeginInvoke(method, actionId, keyState);
            }
            else
            {
                NN(MJ.UN.MN);
            }
        }

		/// <summary>
		/// Finds the first effect in YT.UN.edb() whose UN equals id and applies it; the loop stops
		/// at that match whether or not the effect is applied.
		/// </summary>
		public void NN( System.Guid id )
		{
			int num = 0;
			List<AT>.Enumerator enumerator = YT.UN.edb().GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				AT item = enumerator.Current;
				if ( item.UN == id )
				{
					// If the effect cannot be loaded, nothing further happens.
					if ( !UN( item ) )
					{
						break;
					}
					if ( tp.CN )
					{
						A.DM.UN.UN( tp, item, MJ.UN.UN, ( CN )null );
					}
					// YT.UN.UN is skipped when MJ.UN.SC is false, or when both MJ.UN.MN and tp.CN
					// are true, in which case only the A.DM call above has run.
					if ( !MJ.UN.SC || MJ.UN.MN && tp.CN )
					{
						break;
					}
					YT.UN.UN( item, MJ.UN.UN );
					break;
				}
				num++;
			}
		}

		/// <summary>
		/// Same as NN(Guid) but matches on the name returned by EN() using a culture-sensitive
		/// CompareTo, also requires the item to be Loaded, and has no MJ.UN.SC check.
		/// </summary>
		public void MN( string name )
		{
			int num = 0;
			List<AT>.Enumerator enumerator = YT.UN.edb().GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				AT item = enumerator.Current;
				if ( item.EN().CompareTo( name ) == 0 )
				{
					if ( !UN( item ) )
					{
						break;
					}
					if ( !item.Loaded )
					{
						break;
					}
					if ( tp.CN )
					{
						A.DM.UN.UN( tp, item, MJ.UN.UN, ( CN )null );
					}
					if ( MJ.UN.MN && tp.CN )
					{
						break;
					}
					YT.UN.UN( item, MJ.UN.UN );
					break;
				}
				num++;
			}
		}

		private void UM()
		{
		}

		private void NM()
		{
		}

		private void CM()
		{
		}

		private void MM()
		{
		}

		/// <summary>
		/// Applies the preset that JH.UN.UN returns for MJ.UN.CN through the same JH call as
		/// EN(string), with an extra 1.0 argument; nothing happens if no preset is returned.
		/// </summary>
		private void EM()
		{
            PresetItem preset = JH.UN.UN( MJ.UN.CN );
            if ( preset != null )
            {
                string exePath = Path.GetDirectoryName(Application.ExecutablePath);
                JH.UN.UN(sk, Path.Combine(exePath, KD.UN(8971)), preset, 1d);
            }
        }

		private void RM()
		{
		}

		private void YM()
		{
		}

		/// <summary>
		/// Applies the first preset whose ecs() name equals name; it stops without applying when
		/// that preset is not Loaded, when ebq fails or when MJ.UN.OC is false.
		/// </summary>
		private void EN( string name )
		{
			foreach ( PresetItem presetItem in JH.UN.UN )
			{
				if ( name.CompareTo( presetItem.ecs() ) == 0 )
				{
					if ( !presetItem.Loaded )
					{
						break;
					}
					string exePath;
					if ( !ebq( presetItem ) )
					{
						break;
					}
					if ( !MJ.UN.OC )
					{
						break;
					}
					exePath = Path.GetDirectoryName(Application.ExecutablePath);
					JH.UN.UN(sk, Path.Combine(exePath, KD.UN(8971)), presetItem);
					break;
				}
			}
		}

		/// <summary>
		/// Looks a preset up by name with eff and passes it to JH.UN.NN; an unknown name does
		/// nothing.
		/// </summary>
		public void RN( string name )
		{
			PresetItem presetItem = JH.UN.eff( name );
			if ( presetItem != null )
			{
				JH.UN.NN( presetItem );
			}
		}

		/// <summary>
		/// Converts a percent value to a factor, for example 150 becomes 1.5, and updates MJ.UN.UN
		/// and tp only when the value has changed.
		/// </summary>
		public void UN( object sender, int value )
		{
			double num = 1.0 * value / 100.0;
			if ( MJ.UN.UN != num )
			{
				MJ.UN.UN = num;
				tp.UN( num );
			}
		}

		/// <summary>
		/// Toggles between the TWEAK and MAIN views after calling EC; entering TWEAK also re-runs
		/// two handlers with the values stored in MJ.UN, and the form is repainted either way.
		/// </summary>
		private void QN( object sender, EventArgs e )
		{
			EC();
			if ( MJ.UN.UN == ViewModeType.TWEAK )
			{
				MJ.UN.UN = ViewModeType.MAIN;
			}
			else
			{
				MJ.UN.UN = ViewModeType.TWEAK;
				UN( this, MJ.UN.UN );
				CN( this, MJ.UN.NN, MJ.UN.CN );
			}
            Invalidate();
		}

		private void MN( float value )
		{
            if ( ebp( KD.UN( 8234 ) ) is IB iB)
			{
				iB.NN( value );
			}
		}

		private void EN( float value )
		{
			if ( ebp( KD.UN( 8234 ) ) is IB iB)
			{
				iB.CN( value );
			}
		}

		/// <summary>
		/// Shows a preset's ecs() name in aab, in the window title and, when MJ.UN.PC is set, in
		/// aam and in the toolbar combo box.
		/// </summary>
		public void CN( PresetItem preset )
		{
			aab.UN = string.Empty;
			string text = preset.ecs();
			// Names longer than 24 characters are cut: a 30-character name keeps its first 21
			// characters, followed by KD.UN(6979).
			if ( text.Length > 24 )
			{
				text = text.Substring( 0, 21 ) + KD.UN( 6979 );
			}
			aab.UN = text;
			Text = Application.ProductName + KD.UN( 8369 ) + text;
			if ( MJ.UN.PC )
			{
				aam.Text = Application.ProductName + KD.UN( 8369 ) + text;
				ToolStripItem[] array = aan.Items.Find( KD.UN( 8334 ), false );
				if ( array != null )
				{
					ToolStripComboBox toolStripComboBox = ( ToolStripComboBox )array[ 0 ];
					// FindString finds the first item that starts with text, ignoring case; the
					// selection is left unchanged when there is no match.
					int num = toolStripComboBox.FindString( text );
					if ( num >= 0 )
					{
						toolStripComboBox.SelectedIndex = num;
					}
				}
			}
		}

		// thread switch
		private void AM()
		{
			if ( InvokeRequired )
			{
				EY method = AM;
				IAsyncResult result = BeginInvoke( method, new object[ 0 ] );
			}
			else
			{
				XM();
			}
		}

		/// <summary>
		/// Stores the live settings (pitch, timbre, both EQ arrays, enabled post effects, spectral
		/// points and plugin XML) into the LearningItem of the preset chosen by MJ.UN.CN, then
		/// saves the profiles and updates the UI.
		/// </summary>
		private void XM()
		{
            PresetItem presetItem = JH.UN.UN( MJ.UN.CN );
			if ( presetItem != null )
			{
				LearningItem learningItem = GJ.UN.UN( presetItem );
				if ( learningItem != null )
				{
					learningItem.Pitch = MJ.UN.UN;
					learningItem.TimbreShift = MJ.UN.NN;
					learningItem.TimbreStrength = MJ.UN.CN;
					learningItem.EQ = ebf();
					learningItem.EQPre = ebi();
					learningItem.UserModified = true;
					// Effects are cleared first, so only those with On set at this moment are
					// kept, added in EffectType enum order.
					learningItem.ClearEffects();
					foreach ( EffectType effectType in Enum.GetValues( typeof( EffectType ) ) )
					{
						PostEffect postEffect = MJ.UN.UN( effectType );
						if ( postEffect != null && postEffect.On )
						{
							learningItem.AddEffect( postEffect );
						}
					}
					// The spectral point list is rebuilt from DO.UN.UN rather than merged with the
					// old points.
					learningItem.SpectralPoints.Clear();
					foreach ( SpectralPoint spectralPoint in DO.UN.UN )
					{
						learningItem.SpectralPoints.Add( spectralPoint );
					}
					learningItem.SpectralDrawMode = DO.UN.UN;
					// this writes out the VST plugin information for this preset.
					XmlDocument xmlDocument = new XmlDocument();
					// The plugin state is written by WH.UN.UN into the root of a document built
					// from KD.UN(8718), and only the inner XML of that root is kept.
					xmlDocument.LoadXml( KD.UN( 8718 ) );
					XmlNode xmlNode = xmlDocument.DocumentElement;
					WH.UN.UN( xmlDocument, xmlNode );
					learningItem.VSTInfo = xmlNode.InnerXml;
					// Ensure that default learning profile has been created on first boot
					if ( GJ.UN.UN == null || ( GJ.UN.UN != null && GJ.UN.UN.Length != 0 && GJ.UN.UN[ 0 ].Items.Length == 0 ) )
					{
						// create a profile
						string profileName = IP.DEFAULT_PROFILE;
						// The file name and the UniqueID each get their own new Guid, so the two
						// values differ.
						LearningProfile learningProfile = new LearningProfile();
						learningProfile.FilePath = Path.Combine( GJ.UN.UN(), string.Format( KD.UN( 9008 ), System.Guid.NewGuid().ToString() ) );
						learningProfile.Title = profileName;
						learningProfile.Description = KD.UN( 9023 );
						learningProfile.UniqueID = System.Guid.NewGuid().ToString();
						learningItem.PresetID = presetItem.PresetID;
						learningItem.PresetName = presetItem.PresetName;
						learningItem.DefaultMode = true;
						// The learning item is marked DefaultMode and bound to this preset before
						// it is added to the new profile.
						int num = learningProfile.LearnedItems.Add( learningItem );
						// The new profile goes first, ahead of any existing profiles, which are kept.
						GJ.UN.UN = GJ.UN.UN == null ? new LearningProfile[1]
						{
							learningProfile
						} : new LearningProfile[1] { learningProfile }.Concat( GJ.UN.UN ).ToArray();
						// The new default profile becomes the selected one, so the UniqueID check
						// below finds it.
						MJ.UN.NC = profileName;
					}
					else if ( learningItem.PresetID == System.Guid.Empty )
					{
						// An item with no PresetID is bound to this preset and added to the
						// selected profile; nothing is added if that profile is not found.
						learningItem.PresetID = presetItem.PresetID;
						learningItem.PresetName = presetItem.PresetName;
						LearningProfile learningProfile = GJ.UN.UN( MJ.UN.NC );
						if ( learningProfile != null )
						{
							int num = learningProfile.LearnedItems.Add( learningItem );
						}
					}
					LearningProfile learningProfile3;
					// Gives the selected profile a UniqueID if it has none.
					if ( ( learningProfile3 = GJ.UN.UN( MJ.UN.NC ) ) != null && string.IsNullOrEmpty( learningProfile3.UniqueID ) )
					{
						learningProfile3.UniqueID = System.Guid.NewGuid().ToString();
					}
					// The profiles are saved only after every change above, so the save includes
					// the new profile or item.
					GJ.UN.ecv();
					JH.UN.MN();
					aab.UN = NB.UN;
					aah.Visible = false;
					wc.Refresh();
				}
			}
		}

		// thread switch
		private void FM()
		{
			if ( InvokeRequired )
			{
				JA method = FM;
				IAsyncResult result = BeginInvoke( method, new object[ 0 ] );
			}
			else
			{
				JM();
			}
		}

		/// <summary>
		/// Runs JH.UN.MN, hides aah, resets aab and reloads the preset chosen by MJ.UN.CN through
		/// CN(preset, true); FM calls it on the UI thread.
		/// </summary>
		private void JM()
		{
            JH.UN.MN();
            aab.UN = NB.UN;
			aah.Visible = false;
			PresetItem presetItem = JH.UN.UN( MJ.UN.CN );
			if ( presetItem != null )
			{
				CN( presetItem, true );
			}
		}

		private void GN( object sender, EventArgs e )
		{
			EC();
            MJ.UN.UN = ViewModeType.MAIN;
		}

		private void PN( object sender, EventArgs e )
		{
			LN();
		}

		private void HN( object sender, EventArgs e )
		{
			NN( false, false, false );
		}

		// this method gets called when the user is dragging a file over the panel
		private void UN( object sender, DragEventArgs e )
		{
			if ( UN( e ) )
			{
				e.Effect = DragDropEffects.Copy;
				return;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		// method to determine if a drop contains a supported file type
		public bool UN( DragEventArgs e )
		{
			// Returns true as soon as any dropped path has one of five extensions; the ==
			// comparison is case-sensitive, and YN dispatches only four of these five extensions.
			bool result = false;
			if ( e.Data.GetDataPresent( DataFormats.FileDrop ) )
			{
				System.Collections.IEnumerator enumerator = ( e.Data.GetData( DataFormats.FileDrop ) as Array ).GetEnumerator();
				while ( enumerator.MoveNext() )
				{
					string text = ( string )enumerator.Current;
					FileInfo fileInfo = new FileInfo( text );
					if ( fileInfo.Extension == KD.UN( 9072 ) || fileInfo.Extension == KD.UN( 9091 ) || fileInfo.Extension == KD.UN( 9106 ) || fileInfo.Extension == KD.UN( 9117 ) || fileInfo.Extension == KD.UN( 5285 ) )
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		// this method gets called when the user drops a file on the panel
		private void NN( object sender, DragEventArgs e )
		{
            ebz( e );
        }

        // this method gets called when the user drops a file on the panel
        public void ebz( DragEventArgs e )
		{
			// Each dropped path is handled in turn through YN, so a drop of several files is
			// processed in the order the drag data lists them.
			System.Collections.IEnumerator enumerator = ( e.Data.GetData(DataFormats.FileDrop) as Array ).GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				string filePath = ( string )enumerator.Current;
				YN( filePath );
			}
		}

		// method to decide what to do with a dropped file
		private void YN( string filePath )
		{
			FileInfo fileInfo = new FileInfo( filePath );
			// The extension is lower-cased before the comparison, so the case of a dropped file's
			// extension does not matter here.
			string extension = fileInfo.Extension.ToLower();
			if ( KD.UN( 9072 ) == extension )
			{
				NN( fileInfo );
			}
			else if ( KD.UN( 9106 ) == extension )
			{
				CN( fileInfo );
			}
			else if ( KD.UN( 9117 ) == extension )
			{
				UN( fileInfo );
			}
			else if ( KD.UN( 5285 ) == extension )
			{
				MN( fileInfo );
			}
		}

		// method to handle a newly dropped package file
		private void UN( FileInfo file )
		{
			// flag records whether the package has been handled; if it is still false at the end,
			// the user gets the IP.NO_LOAD message.
			bool flag = false;
			try
			{
				SMN sMN = new SMN( file.FullName );
				if ( sMN != null )
				{
					// Only the first entry returned for KD.UN(5464) is read; its XML decides
					// whether the file is handled as a KD.UN(9126) package through NN or as a
					// KD.UN(9147) one through CN.
					string[] array = sMN.UN( KD.UN( 5464 ) );
					if ( array.Length != 0 )
					{
						string key = array[ 0 ];
						MemoryStream memoryStream = sMN.UN( key );
						if ( memoryStream != null )
						{
							XmlDocument xmlDocument = new XmlDocument();
							// With XmlResolver set to null, the XmlDocument resolves no external
							// resources while it loads.
							xmlDocument.XmlResolver = null;
							xmlDocument.Load( memoryStream );
							memoryStream.Close();
							if ( !flag )
							{
								XmlNode xmlNode = xmlDocument.SelectSingleNode( KD.UN( 9126 ) );
								if ( xmlNode != null )
								{
									NN( file );
									flag = true;
								}
							}
							if ( !flag )
							{
								XmlNode xmlNode2 = xmlDocument.SelectSingleNode( KD.UN( 9147 ) );
								if ( xmlNode2 != null )
								{
									CN( file );
									flag = true;
								}
							}
						}
					}
				}
			}
			catch
			{
				// Any exception in the first attempt, including one raised by NN or CN, leads
				// here, where AH reads the file; every path through this loop breaks, so only the
				// first entry is examined and only the KD.UN(9126) case is checked.
				AH aH = new AH( file.FullName );
				string[] array2 = aH.efb( KD.UN( 5464 ) );
				int num = 0;
				while ( num < array2.Length )
				{
					string key2 = array2[ num ];
					MemoryStream memoryStream2 = aH.UN( key2 );
					XmlDocument xmlDocument2;
					if ( memoryStream2 == null )
					{
						break;
					}
					xmlDocument2 = new XmlDocument();
					xmlDocument2.XmlResolver = null;
					xmlDocument2.Load( memoryStream2 );
					memoryStream2.Close();
					XmlNode xmlNode3 = xmlDocument2.SelectSingleNode( KD.UN( 9126 ) );
					if ( xmlNode3 == null )
					{
						break;
					}
					flag = true;
					NN( file );
					break;
				}
			}
			if ( !flag )
			{
				BL.UN( this, string.Format( IP.NO_LOAD, Application.ProductName, file.Name ) );
			}
		}

		/// <summary>
		/// Copies the dropped file to the path that JH.UN.UN gives for its name, creating the
		/// folder when needed and asking before it overwrites an existing file.
		/// </summary>
		private void NN( FileInfo file )
		{
            string exSkinPath = JH.UN.UN( file.Name );
			FileInfo fileInfo = new FileInfo( exSkinPath );
			FileInfo fileInfo2 = new FileInfo( exSkinPath );
			if ( !Directory.Exists( fileInfo.DirectoryName ) )
			{
				Directory.CreateDirectory( fileInfo.DirectoryName );
			}
			bool flag = true;
			if ( File.Exists( exSkinPath ) && DialogResult.Yes != BL.UN( this, string.Format( IP.PACKFILE_OVERWRITE, fileInfo2.Name, IP.ALIAS ), string.Format( IP.PACKFILE_EXISTS, IP.ALIAS ), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation ) )
			{
				flag = false;
			}
			if ( flag )
			{
				File.Copy( file.FullName, exSkinPath, true );
			}
		}

		// method to handle a newly dropped sound effect file
		private void CN( FileInfo file )
		{
			// Creates the target folder when it is missing, because File.Copy does not create
			// folders.
			string folder = YT.UN.UN( YT.CT.UN, true );
			if ( !Directory.Exists( folder ) )
			{
				DirectoryInfo directoryInfo = Directory.CreateDirectory( folder );
			}
			// The stored name takes the KD.UN(9106) extension, so a file dropped with an
			// upper-case extension is saved with the lower-case form.
			string fileName = Path.ChangeExtension( file.Name, KD.UN( 9106 ) );
			string text = Path.Combine( folder, fileName );
			bool flag = true;
			if ( File.Exists( text ) && DialogResult.Yes != BL.UN( this, string.Format( IP.PACKFILE_OVERWRITE, fileName, IP.SFX ), string.Format( IP.PACKFILE_EXISTS, IP.SFX ), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation ) )
			{
				flag = false;
			}
			if ( flag )
			{
				File.Copy( file.FullName, text, true );
			}
		}

		// method to handle a newly dropped background file
		private void MN( FileInfo file )
		{
			// Same flow as the sound-effect copy, with the folder from A.CE.UN.UN and the
			// extension KD.UN(5285).
			string folder = A.CE.UN.UN( A.CE.UE.UN, true );
			if ( !Directory.Exists( folder ) )
			{
				DirectoryInfo directoryInfo = Directory.CreateDirectory( folder );
			}
			string fileName = Path.ChangeExtension( file.Name, KD.UN( 5285 ) );
			string text = Path.Combine( folder, fileName );
			bool flag = true;
			if ( File.Exists( text ) && DialogResult.Yes != BL.UN( this, string.Format( IP.PACKFILE_OVERWRITE, fileName, IP.BACKGROUND ), string.Format( IP.PACKFILE_EXISTS, IP.BACKGROUND ), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation ) )
			{
				flag = false;
			}
			if ( flag )
			{
				File.Copy( file.FullName, text, true );
			}
		}

		// This method monitors preset file changes and decides if reload is needed
		private void UN( object sender, GF change )
		{
			// When IgnorePresetMonitor is set, preset file changes are dropped, not queued.
			if ( IgnorePresetMonitor )
			{
				return;
			}
			if ( InvokeRequired )
			{
				LF.HF method = UN;
				IAsyncResult result = BeginInvoke( method, method, change );
				return;
			}
			// The preset, sound-effect and background monitors all take the lock on ud, so their
			// reloads never overlap each other.
			lock ( ud )
			{
				switch ( change.UN )
				{
					// A PF.UN change reloads the presets and then runs GM; a PF.NN change only
					// reloads; any other change kind is ignored.
					case LF.PF.UN:
						KM();
						GM();
						break;
					case LF.PF.NN:
						KM();
						break;
				}
			}
		}

		private void TM()
		{
			KM();
		}

		/// <summary>
		/// Reloads presets through JH.UN.UN, then refreshes the panel under KD.UN(8121) if it
		/// exists, then calls UN(); NE does the same steps.
		/// </summary>
		private void KM()
		{
			JH.UN.UN();
			ZB panel = ebp( KD.UN( 8121 ) );
			if ( panel != null )
			{
				panel.UN();
			}
			UN();
		}

		private void OM()
		{
			ZB panel = ebp( KD.UN( 8234 ) );
			if ( panel != null )
			{
				panel.UN();
			}
		}

		private void ZM()
		{
			ZB panel = ebp( KD.UN( 8305 ) );
			if ( panel != null )
			{
				panel.UN();
			}
		}

		private void QM()
		{
			ZB panel = ebp( KD.UN( 8276 ) );
			if ( panel != null )
			{
				panel.UN();
			}
		}

		/// <summary>
		/// When GJ.UN.ecu() returns true, GJ.UN.UN is set true while default, unmodified learning
		/// items are collected and offered in a QJ dialog, then set back to false; UN() runs in
		/// both cases.
		/// </summary>
		public void GM()
		{
			if ( GJ.UN.ecu() )
			{
				GJ.UN.UN = true;
				List<PresetItem> list = new List<PresetItem>();
				foreach ( PresetItem presetItem in JH.UN.UN )
				{
					LearningItem learningItem = GJ.UN.UN( presetItem );
					if ( learningItem != null && learningItem.DefaultMode && !learningItem.UserModified )
					{
						list.Add( presetItem );
					}
				}
				if ( list.Count > 0 )
				{
					QJ qJ = new QJ( list, tp, eax() );
					if ( DialogResult.OK == qJ.ShowDialog( this ) )
					{
						LearningProfile learningProfile = GJ.UN.UN( MJ.UN.NC );
						if ( learningProfile != null )
						{
							// Appending "1" changes the selected profile's UniqueID, for example
							// "abc" becomes "abc1", before the profiles are saved.
							learningProfile.UniqueID += 1.ToString();
						}
						GJ.UN.ecv();
					}
				}
				GJ.UN.UN = false;
			}
			UN();
		}

		// This method will monitor SFX File changes and decide if reload is needed
		private void NN( object sender, GF change )
		{
			if ( IgnoreSFXMonitor )
			{
				return;
			}
			if ( InvokeRequired )
			{
				LF.HF method = NN;
				IAsyncResult result = BeginInvoke( method, sender, change );
				return;
			}
			lock ( ud )
			{
				// Both change kinds lead to the same reload of sound effects and their panel.
				switch ( change.UN )
				{
					case LF.PF.UN:
					case LF.PF.NN:
						HM();
						break;
				}
			}
		}

		private void PM()
		{
			HM();
		}

		private void HM()
		{
			YT.UN.edc();
			ZB panel = ebp( KD.UN( 8140 ) );
			if ( panel != null )
			{
				panel.UN();
			}
		}

		// This method will monitor BCKG File changes and decide if reload is needed
		private void CN( object sender, GF change )
		{
			if ( IgnoreBackgroundMonitor )
			{
				return;
			}
			if ( InvokeRequired )
			{
				LF.HF method = CN;
				IAsyncResult result = BeginInvoke( method, sender, change );
				return;
			}
			lock ( ud )
			{
				// Both change kinds lead to the same reload of backgrounds and their panel.
				switch ( change.UN )
				{
					case LF.PF.UN:
					case LF.PF.NN:
						BM();
						break;
				}
			}
		}

		private void LM()
		{
			BM();
		}

		private void BM()
		{
			A.CE.UN.UN();
			ZB panel = ebp( KD.UN( 8159 ) );
			if ( panel != null )
			{
				panel.UN();
			}
		}

		private void LN( object sender, EventArgs e )
		{
			BN();
		}

		private void BN( object sender, EventArgs e )
		{
			IM();
		}

		/// <summary>
		/// Flips MJ.UN.FN and shows it in the xi check box; the box is enabled only while MJ.UN.YN
		/// is not empty, then QN() runs.
		/// </summary>
		public void IM()
		{
			MJ.UN.FN = !MJ.UN.FN;
			bool enabled = MJ.UN.YN != string.Empty;
			xi.Checked = MJ.UN.FN;
			xi.Enabled = enabled;
            QN();
        }

		/// <summary>
		/// Shows the HG dialog with tp and the current LG.UN.UN; on OK, stores its result back,
		/// calls LG.UN.NN and starts aad when the result has entries, or stops aad when it is
		/// empty.
		/// </summary>
		public void VM()
		{
			HG mixerDialog = new HG();
			mixerDialog.UN = tp;
			mixerDialog.UN = LG.UN.UN;
			if ( DialogResult.OK == mixerDialog.ShowDialog( this ) )
			{
				LG.UN.UN = mixerDialog.UN;
				LG.UN.NN();
				if ( LG.UN.UN.Count > 0 )
				{
					// aad is started only if it is not already enabled, so an aad that is already
					// running is not restarted.
					if ( !aad.Enabled )
					{
						aad.Enabled = true;
						aad.Start();
						return;
					}
				}
				else
				{
					aad.Enabled = false;
					aad.Stop();
				}
			}
		}

		// This method will switch between the main window and the backgrounds view
		private void IN( object sender, EventArgs e )
		{
			EC();
			if ( MJ.UN.UN == ZalriDor.VoiceMorph.ViewModeType.BACKGROUNDS )
			{
				MJ.UN.UN = ZalriDor.VoiceMorph.ViewModeType.MAIN;
			}
			else
			{
				MJ.UN.UN = ZalriDor.VoiceMorph.ViewModeType.BACKGROUNDS;
				QO.UN.UN();
			}
            Invalidate();
		}

		/// <summary>
		/// Acts on the background selected by MJ.UN.LN: once it is loaded, it starts that
		/// background with the stored volume when nothing is playing, and otherwise calls NN(tp).
		/// </summary>
		public void VN( object sender, EventArgs e )
		{
			ME me = A.CE.UN.UN( MJ.UN.LN );
			if ( me != null )
			{
				if ( UN( me ) )
				{
					MJ.UN.IN = me.CN;
					if ( !A.CE.UN.IsPlaying )
					{
						// The volume is set before the background is handed over and started, so
						// playback begins at the stored level.
						float volume = MJ.UN.EN;
						A.CE.UN.UN( tp, volume );
						A.CE.UN.UN( tp, me, true );
						A.CE.UN.UN( tp );
					}
					else
					{
						A.CE.UN.NN( tp );
					}
				}
			}
		}

		// This method make sure the background is loaded before playing it
		private bool UN( ME background )
		{
			// Same load-once rule as UN(AT): the ICN.NN call happens only when background.CN or MN
			// is set and EN is not, and EN is set after it succeeds.
			bool result = true;
			if ( ( background.CN || background.MN ) && !background.EN )
			{
				if ( !ICN.NN( background.UN, string.Empty, background.JN(), false, true ) )
				{
					result = false;
				}
				else
				{
					background.EN = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the status that ICN.UN reports for the background equals HCN.AN.
		/// </summary>
		private bool NN( ME background )
		{
			bool result = true;
			HCN hCN = ICN.UN( background.UN );
			if ( HCN.AN != hCN.Status )
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Converts a percent to a volume, for example 75 becomes 0.75, stores it in MJ.UN.EN and
		/// applies it; nothing changes when no background is selected.
		/// </summary>
		public void NN( object sender, int value )
		{
			ME me = A.CE.UN.UN( MJ.UN.LN );
			if ( me != null )
			{
				float num = value / 100f;
				MJ.UN.EN = num;
				if ( me != null )
				{
					A.CE.UN.UN( tp, num );
				}
				A.DM.UN.NN();
			}
		}

		private void DM()
		{
			KB backgroundsPanel = ebp( KD.UN( 8159 ) ) as KB;
			if ( backgroundsPanel != null )
			{
				backgroundsPanel.CN();
			}
		}

        // thread switch
        private void CN(object sender, string first, string second, string third)
        {
            // Thread switch: when called from another thread, the arguments are posted to the UI
            // thread.
            if (InvokeRequired)
            {
                NY method = CN;
                IAsyncResult result = BeginInvoke(method, sender, first, second, third);
            }
            else if (MJ.UN.YC && !this.UN(false, true, true, first, second, third) && MJ.UN.DN)
                JF.UN.MN(this);
        }

        /// <summary>
        /// Returns true only when the registry value under the current user's key exists, is a
        /// string and equals KD.UN(9270); a missing key or value, a value that is not a string, or
        /// any other exception gives false.
        /// </summary>
        private bool ebm()
        {
            bool result = false;
            try
            {
                RegistryKey currentUser = Registry.CurrentUser;
                if (currentUser != null)
                {
                    object value = currentUser.OpenSubKey(KD.UN(9172), true)?.GetValue(KD.UN(9257));
                    if (value != null)
                        result = (string)value == KD.UN(9270);
                }
            }
            catch
            {
            }
            return result;
        }

		/// <summary>
		/// The single object parameter matches the shape of the TimerCallback and WaitCallback
		/// delegates; the state argument is not used.
		/// </summary>
		private void AN( object state )
		{
			tp.CN( DO.UN.UN );
		}

		private void DN( object sender, EventArgs e )
		{
			SM();
		}

		/// <summary>
		/// Shows the BG dialog modally and, whatever it returns, calls UN() on every ZB panel
		/// directly inside zw afterward.
		/// </summary>
		public void SM()
		{
			DialogResult result = new BG
			{
				MainForm = this,
			}.ShowDialog( this );
			foreach ( Control control in zw.Controls )
			{
				ZB basePanel = control as ZB;
				if ( basePanel != null )
				{
					basePanel.UN();
				}
			}
		}

		private void UN( Image image )
		{
			wc.Image = image;
		}

		private void UE()
		{
			bool maintainSpeech = MJ.UN.XC;
		}

		private void NE()
		{
            JH.UN.UN();
            ZB panel = ebp(KD.UN(8121));
            if (panel != null)
            {
                panel.UN();
            }
            UN();
        }

		/// <summary>
		/// Stores two values into wd: the first into NN and the second into CN.
		/// </summary>
		private void CE( float first, float second )
		{
			wd.NN = first;
			wd.CN = second;
		}

		private void RN( float value )
		{
			if ( ebp( KD.UN( 8234 ) ) is IB iB)
			{
				iB.MN( value );
			}
		}

		// This method handles user requests to switch profiles from menu
		private void WN( object sender, EventArgs e )
		{
			// Takes the profile name from the clicked menu item's text, so that text must match a
			// profile title exactly.
			if ( sender is ToolStripMenuItem toolStripMenuItem )
			{
				AN( toolStripMenuItem.Text );
			}
		}

		/// <summary>
		/// Switches to another learning profile; choosing the profile already selected, or a name
		/// GJ cannot find, does nothing.
		/// </summary>
		public void AN( string profileName )
		{
			if ( MJ.UN.NC != profileName )
			{
				LearningProfile learningProfile = GJ.UN.UN( profileName );
				if ( learningProfile != null )
				{
					MJ.UN.NC = profileName;
					PresetItem presetItem = JH.UN.UN( MJ.UN.CN );
					if ( presetItem != null )
					{
						// The preset is reapplied so that the new profile's learned settings take
						// effect; the panel under KD.UN(8121) is then refreshed through VB.FN.
						CN( presetItem, true );
					}
					ZB panel = ebp( KD.UN( 8121 ) );
					if ( panel != null )
					{
						( panel as VB ).FN();
					}
				}
			}
		}

    }

}

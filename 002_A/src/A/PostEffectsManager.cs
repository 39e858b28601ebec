/*
 * Single shared coordinator between the effects board, the editor dialogs and the effect settings
 * stored in AppPreferences. FillBoard records the board and Helper, creates any missing stored
 * effects and adds one tagged node per listed effect; MY(TileNode) then opens the matching editor.
 * Editors report slider changes through MY(PostEffect) and on/off toggles through MY(EffectType),
 * and both clear Helper and re-add the effects that are on. updateTreeViewEffect copies stored on
 * states into board check marks, and onEffectSwitched answers CWEvent switches for the life of the
 * singleton.
 */
using System;
using System.Windows.Forms;

using ZalriDor.MorphGlue;


namespace A {
    public class PostEffectsManager {
        // Globals
        private A.TileView treeview;
        /// <summary>
        /// Set by FillBoard or MY(JY). MY() and MY(PostEffect) call it without a null check, so one
        /// of those must run first.
        /// </summary>
        private JY Helper;

        // Statics
        private static PostEffectsManager instance;
        /// <summary>
        /// Runs once before the type is first used, so exactly one instance exists and its CWEvent
        /// subscription is made once.
        /// </summary>
        static PostEffectsManager() { PostEffectsManager.instance = new PostEffectsManager(); }

        // The effects the board lists, in the order of the editor factory below
        private static readonly EffectType[] boardEffects = {
            EffectType.Chorus, EffectType.Distortion, EffectType.METAL_CHIP, EffectType.Tremolo, EffectType.VOX_CANCEL,
            EffectType.VOX_ISOLATE, EffectType.VOX_REVERSE, EffectType.VOX_DOUBLER, EffectType.ROBOTICS, EffectType.FLANGE,
            EffectType.REVERB_LATE, EffectType.REVERB_EARLY, EffectType.DELAY, EffectType.VOX_LEVELER, EffectType.TRAIN,
            EffectType.SPEED, EffectType.DAMPENER, EffectType.LO_FOLD, EffectType.VOX_ROBOTICS, EffectType.CHIP_OUT,
            EffectType.CHIP_OUTRO };

        // Constructor
        private PostEffectsManager() {
            EventHub.Instance.CWEvent += this.onEffectSwitched;
        }


        // An editor's slider shows an effect value, kept within the slider's range
        internal static void SetTrack(TrackBar bar, float value) {
            // Rounds to the nearest step, with halves going to the even number (2.5 gives 2). It
            // then clamps, because TrackBar.Value throws outside Minimum..Maximum. For example,
            // 200 on a 1..101 bar becomes 101, and -3 becomes 1.
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, (int)Math.Round(value)));
        }

        // Accessors
        public static PostEffectsManager Instance {
            get { return instance; }
        }

        // Helper
        public void MY(JY helper) {
            Helper = helper;
        }

        // PostEffects - Toggle
        public void MY(ZalriDor.MorphGlue.EffectType ePostEffectType) {
            // Nothing happens when no effect of this type is stored. Otherwise On is inverted, not
            // set, so a second call restores the first state.
            ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(ePostEffectType);
            if (pe != null) {
                bool fToggle = true;

                pe.On = !pe.On;

                // Cancel and Isolate - Make them Exclusive
                if (pe.EffectsType == EffectType.VOX_CANCEL && pe.On == true) {
                    // Cancel and isolate are never left on together: switching either one on
                    // switches the other off and updates its node before pe is stored. For
                    // example, with isolate on, toggling cancel gives cancel on and isolate off.
                    ZalriDor.MorphGlue.PostEffect maybeEffect = AppPreferences.Instance.GetPostEffect(EffectType.VOX_ISOLATE);
                    maybeEffect.On = false;
                    AppPreferences.Instance.SetPostEffect(maybeEffect);
                    this.updateTreeViewEffect(maybeEffect.EffectsType);
                } else if (pe.EffectsType == EffectType.VOX_ISOLATE) {
                    if (pe.On == true) {
                        ZalriDor.MorphGlue.PostEffect maybeEffect = AppPreferences.Instance.GetPostEffect(EffectType.VOX_CANCEL);
                        maybeEffect.On = false;
                        AppPreferences.Instance.SetPostEffect(maybeEffect);
                        this.updateTreeViewEffect(maybeEffect.EffectsType);
                    }
                }

                if (fToggle == true) {
                    AppPreferences.Instance.SetPostEffect(pe);
                    this.updateTreeViewEffect(pe.EffectsType);
                    // Rebuilds from storage, which already holds the new state of pe and of any
                    // partner switched off above.
                    this.MY();

                    // Save Transaction
                    PresetContainer.Instance.MarkChanged();
                }
            }
        }

        // Refresh the active PostEffects
        public void MY() {
            // Every stored effect first has PlayBackground cleared; only Background gets it back,
            // and only while on. Effects that are on are added in enum declaration order, not
            // board order, and every stored type's node is then re-checked from its On value.
            Helper.ClearEffects();
            foreach (EffectType eType in Enum.GetValues(typeof(EffectType))) {
                ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(eType);
                if (pe != null) {
                    switch (eType) {
                        default:
                            pe.PlayBackground = false;
                            break;
                    }

                    if (pe.On == true) {
                        if (eType == EffectType.Background) {
                            pe.PlayBackground = true;
                        }

                        Helper.AddEffect(pe);
                    }

                    this.updateTreeViewEffect(pe.EffectsType);
                }
            }

            if (treeview != null) {
                treeview.Refresh();
            }
        }

        // Change the status of a PostEffect
        internal void MY(ZalriDor.MorphGlue.PostEffect pe) {
            // The chain is rebuilt from the other stored effects that are on, and then pe is added
            // after them.
            Helper.ClearEffects();
            foreach (EffectType eType in Enum.GetValues(typeof(EffectType))) {
                ZalriDor.MorphGlue.PostEffect pe2 = AppPreferences.Instance.GetPostEffect(eType);
                // The stored entry for pe's type is skipped so the caller's pe, which may carry
                // new slider values, is the only copy added.
                if (pe2 != null && eType != pe.EffectsType) {
                    switch (eType) {
                        default:
                            if (pe2.On == true) {
                                Helper.AddEffect(pe2);
                            }
                            break;
                    }
                }
            }

            // An effect that is off is left out of the chain and is not stored or announced by
            // this call.
            if (pe.On == true) {
                if (pe.EffectsType == EffectType.Background) {
                    pe.PlayBackground = true;
                }

                Helper.AddEffect(pe);

                // Stored so that later rebuilds from storage, such as MY(), use the new values.
                AppPreferences.Instance.SetPostEffect(pe);
                EventHub.Instance.RaiseEE(this);
            }
        }

        // Create a Form for the TreeView
        public System.Windows.Forms.Form MY(A.TileNode node) {
            // Returns a new editor form for the node's effect. It returns null when the tag is not
            // an EffectType, nothing is stored for it, or the type has no case. TRAIN and SPEED
            // share one editor class, as do CHIP_OUT and CHIP_OUTRO.
            if (node.Tag is EffectType) {
                EffectType eType = (EffectType)node.Tag;
                ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(eType);
                if (pe != null) {
                    switch (eType) {
                        case EffectType.Chorus: return new EffectEditors.ChorusEffectEditor(pe);
                        case EffectType.Distortion: return new EnvironmentEffectForm(pe);
                        case EffectType.METAL_CHIP: return new FXDistortController(pe);
                        case EffectType.Tremolo: return new TremoloEffectForm(pe);
                        case EffectType.VOX_CANCEL: return new VoiceCancelEffectDialog(pe);
                        case EffectType.VOX_ISOLATE: return new VoiceIsolatorForm(pe);
                        case EffectType.VOX_REVERSE: return new VoiceReverseEffectDialog(pe);
                        case EffectType.VOX_DOUBLER: return new VoxDoublerForm(pe);
                        case EffectType.ROBOTICS: return new OctaverForm(pe);
                        case EffectType.FLANGE: return new FlangeEffectForm(pe);
                        case EffectType.REVERB_LATE: return new ClubXForm(pe);
                        case EffectType.REVERB_EARLY: return new EarlyReverbForm(pe);
                        case EffectType.DELAY: return new FXReverbController(pe);

                        case EffectType.VOX_LEVELER: return new VoxLevelerForm(pe);
                        case EffectType.TRAIN: return new FXAlienController(pe);
                        case EffectType.SPEED: return new FXAlienController(pe);

                        case EffectType.DAMPENER: return new DampenerEffectDialog(pe);
                        case EffectType.LO_FOLD: return new LoFoldForm(pe);
                        case EffectType.VOX_ROBOTICS: return new RoboticVoiceEffectForm(pe);
                        case EffectType.CHIP_OUT: return new ChipOutForm(pe);
                        case EffectType.CHIP_OUTRO: return new ChipOutForm(pe);
                    }
                }
            }

            return null;
        }

        // Fill the effects board: one group with a node per effect, tagged with its EffectType
        public void FillBoard(A.TileView board, JY helper, string filter) {
            // The board and Helper are kept for later rebuilds and check-mark updates, and the
            // board is cleared before the new group is built.
            treeview = board;
            Helper = helper;
            board.Clear();
            TileNode group = new TileNode(null, MorphVOXPro.MyResources.AFTER_EFFECTS, true);
            group.Expanded = true;
            foreach (EffectType eType in boardEffects) {
                string name = eType.ToString();
                // Case-insensitive substring match on the enum name; a null or empty filter keeps
                // every effect. For example, vox keeps the six VOX_ types, and ROBOTICS keeps both
                // ROBOTICS and VOX_ROBOTICS. The group is added even when the filter leaves it
                // empty.
                if (!string.IsNullOrEmpty(filter) && name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0) {
                    continue;
                }

                // An effect never stored yet starts with its defaults, switched off, its dry and wet
                // levels sharing a total of 1.
                ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(eType);
                if (pe == null) {
                    pe = new ZalriDor.MorphGlue.PostEffect(eType);
                    pe.DryLevel = 0.5f;
                    pe.WetLevel = 0.5f;
                    AppPreferences.Instance.SetPostEffect(pe);
                }

                TileNode node = new TileNode(group, name, false);
                node.DisplayName = name;
                node.Loaded = true;
                // The tag is the EffectType itself, which MY(TileNode) and updateTreeViewEffect
                // cast back.
                node.Tag = eType;
                // The effects have no pictures of their own: a blank tile.
                node.BoardImage = new System.Drawing.Bitmap(board.ItemWidth, board.ItemHeight);
                node.Checked = pe.On;
                group.Nodes.Add(node);
            }
            board.NativeItems.Add(group);
        }

        // An effect switched on or off elsewhere (the board's check mark) is brought to that state
        private void onEffectSwitched(EffectType eType, bool on) {
            ZalriDor.MorphGlue.PostEffect pe = AppPreferences.Instance.GetPostEffect(eType);
            // Toggles only when the stored state differs, so a repeated notification with the same
            // state leaves the effect alone.
            if (pe != null && pe.On != on) {
                this.MY(eType);
            }
        }

        // Update Tree View visible flag
        private void updateTreeViewEffect(ZalriDor.MorphGlue.EffectType effectType) {
            A.TileNode effectsListView = null;
            if (treeview != null) {
                foreach (A.TileNode effectsListGroup in treeview.NativeItems) {
                    foreach (A.TileNode pluginListItem in effectsListGroup.Nodes) {
                        // Unboxing cast: every node on the board must carry an EffectType tag, or
                        // this throws.
                        if ((EffectType)pluginListItem.Tag == effectType) {
                            effectsListView = pluginListItem;
                            break;
                        }
                    }

                    if (effectsListView != null) {
                        break;
                    }
                }

                // With no board, or no matching node (for instance when a filter hid the effect),
                // nothing changes.
                if (effectsListView != null) {
                    ZalriDor.MorphGlue.PostEffect maybeEffect = AppPreferences.Instance.GetPostEffect(effectType);
                    if (maybeEffect != null) {
                        effectsListView.Checked = maybeEffect.On;
                    }
                }
            }
        }

        // Load the post effects
        private void onPostEffectsArrayLoad(Object sender, Object e) {
        }

        // Load Preset
        private void onPresetLoad(Object sender, Object e) {
            // A preset carrying an effect type toggles that stored effect rather than switching it
            // on.
            if (e is EffectType) {
                EffectType eType = (EffectType)e;
                this.MY(eType);
            }
        }
    }
}

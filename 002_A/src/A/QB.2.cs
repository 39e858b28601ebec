using System;
using System.Windows.Forms;

using ZalriDor.MorphGlue;


namespace A {
    /// <summary>
    /// This is a single shared manager that toggles effects, keeps cancel and isolate exclusive,
    /// feeds active effects to Helper and syncs the list checkboxes.
    /// </summary>
    public class QB {
        // Globals
        private A.IV treeview;
        private JY Helper;

        // Statics
        private static QB instance;
        /// <summary>
        /// The static constructor creates the one instance before first use.
        /// </summary>
        static QB() { QB.instance = new QB(); }

        // Constructor
        private QB() {
        }


        // Accessors
        public static QB Instance {
            get { return instance; }
        }

        // Helper
        public void MY(JY helper) {
            // Helper must be set before any refresh or status change, since those call it without
            // a null check.
            Helper = helper;
        }

        // PostEffects - Toggle
        public void MY(ZalriDor.MorphGlue.EffectType ePostEffectType) {
            // An effect type with no stored effect is ignored.
            ZalriDor.MorphGlue.PostEffect pe = A.NC.MY.MY(ePostEffectType);
            if (pe != null) {
                bool fToggle = true;

                // Flip the state first, because the exclusivity check below depends on the new
                // value.
                pe.On = !pe.On;

                // Cancel and Isolate - Make them Exclusive
                if (pe.EffectsType == EffectType.VOX_CANCEL && pe.On == true) {
                    ZalriDor.MorphGlue.PostEffect maybeEffect = A.NC.MY.MY(EffectType.VOX_ISOLATE);
                    maybeEffect.On = false;
                    A.NC.MY.MY(maybeEffect);
                    this.updateTreeViewEffect(maybeEffect.EffectsType);
                } else if (pe.EffectsType == EffectType.VOX_ISOLATE) {
                    if (pe.On == true) {
                        ZalriDor.MorphGlue.PostEffect maybeEffect = A.NC.MY.MY(EffectType.VOX_CANCEL);
                        maybeEffect.On = false;
                        A.NC.MY.MY(maybeEffect);
                        this.updateTreeViewEffect(maybeEffect.EffectsType);
                    }
                }

                if (fToggle == true) {
                    // Store the toggled effect before the refresh, because the refresh reads state
                    // back from the store.
                    A.NC.MY.MY(pe);
                    this.updateTreeViewEffect(pe.EffectsType);
                    this.MY();

                    // Save Transaction
                    WU.MY.KY();
                }
            }
        }

        // Refresh the active PostEffects
        public void MY() {
            // The chain is cleared and rebuilt from every stored effect, so the order follows the
            // EffectType enum order.
            Helper.IY();
            foreach (EffectType eType in Enum.GetValues(typeof(EffectType))) {
                ZalriDor.MorphGlue.PostEffect pe = A.NC.MY.MY(eType);
                if (pe != null) {
                    switch (eType) {
                        default:
                            // Every effect loses PlayBackground first, and only an active
                            // BACKGROUND effect gets it back.
                            pe.PlayBackground = false;
                            break;
                    }

                    if (pe.On == true) {
                        if (eType == EffectType.BACKGROUND) {
                            pe.PlayBackground = true;
                        }

                        Helper.MY(pe);
                    }

                    // Each effect's list checkbox is resynced, whether it is on or off.
                    this.updateTreeViewEffect(pe.EffectsType);
                }
            }

            // With no list attached, only the audio chain is refreshed.
            if (treeview != null) {
                treeview.Refresh();
            }
        }

        // Change the status of a PostEffect
        internal void MY(ZalriDor.MorphGlue.PostEffect pe) {
            // The chain is rebuilt from the stored effects that are on, and then pe is added after
            // them.
            Helper.IY();
            foreach (EffectType eType in Enum.GetValues(typeof(EffectType))) {
                ZalriDor.MorphGlue.PostEffect pe2 = A.NC.MY.MY(eType);
                if (pe2 != null) {
                    switch (eType) {
                        default:
                            if (pe2.On == true) {
                                Helper.MY(pe2);
                            }
                            break;
                    }
                }
            }

            // An effect that is off is neither added nor stored here.
            if (pe.On == true) {
                if (pe.EffectsType == EffectType.BACKGROUND) {
                    pe.PlayBackground = true;
                }

                Helper.MY(pe);

                A.NC.MY.MY(pe);
                TW.MY.SY(this);
            }
        }

        // Create a Form for the TreeView
        public System.Windows.Forms.Form MY(A.HV node) {
            // A node whose tag is not an EffectType, a type with no stored effect, or a type with
            // no case returns null.
            if (node.Tag is EffectType) {
                EffectType eType = (EffectType)node.Tag;
                ZalriDor.MorphGlue.PostEffect pe = A.NC.MY.MY(eType);
                if (pe != null) {
                    switch (eType) {
                        case EffectType.CHORUS: return new SB(pe);
                        case EffectType.DISTORTION: return new UB(pe);
                        case EffectType.METAL_CHIP: return new MB(pe);
                        case EffectType.TREMOLO: return new VB(pe);
                        case EffectType.VOX_CANCEL: return new TB(pe);
                        case EffectType.VOX_ISOLATE: return new CB(pe);
                        case EffectType.VOX_REVERSE: return new SV(pe);
                        case EffectType.VOX_DOUBLER: return new KB(pe);
                        case EffectType.ROBOTICS: return new WB(pe);
                        case EffectType.FLANGE: return new ZB(pe);
                        case EffectType.REVERB_LATE: return new DB(pe);
                        case EffectType.REVERB_EARLY: return new BB(pe);
                        case EffectType.DELAY: return new PB(pe);

                        case EffectType.VOX_LEVELER: return new MV(pe);
                        case EffectType.TRAIN: return new AT(pe);
                        case EffectType.SPEED: return new FT(pe);

                        case EffectType.DAMPENER: return new RB(pe);
                        case EffectType.LO_FOLD: return new IB(pe);
                        case EffectType.VOX_ROBOTICS: return new YV(pe);
                        case EffectType.CHIP_OUT: return new OB(pe);
                        case EffectType.CHIP_OUTRO: return new YB(pe);
                    }
                }
            }

            return null;
        }

        // Update Tree View visible flag
        private void updateTreeViewEffect(ZalriDor.MorphGlue.EffectType effectType) {
            A.HV effectsListView = null;
            if (treeview != null) {
                // The search stops at the first item whose tag matches.
                foreach (A.HV effectsListGroup in treeview.MY) {
                    foreach (A.HV pluginListItem in effectsListGroup.Nodes) {
                        // The cast assumes every item in every group has an EffectType tag.
                        if ((EffectType)pluginListItem.Tag == effectType) {
                            effectsListView = pluginListItem;
                            break;
                        }
                    }

                    if (effectsListView != null) {
                        break;
                    }
                }

                if (effectsListView != null) {
                    ZalriDor.MorphGlue.PostEffect maybeEffect = A.NC.MY.MY(effectType);
                    if (maybeEffect != null) {
                        // The checkbox mirrors On only when the effect exists in the store.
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
            // Loading a preset toggles the effect, so it flips the current state rather than
            // forcing it on.
            if (e is EffectType) {
                EffectType eType = (EffectType)e;
                this.MY(eType);
            }
        }
    }
}

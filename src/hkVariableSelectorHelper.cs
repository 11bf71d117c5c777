/*
 * Builds the grid cells that edit one weight-like value of a node: a spinner for a constant and,
 * optionally, a combo that binds the value to a real variable of the node's file instead. Each
 * control reads its starting state from obj by reflection and writes back through
 * hkRefUtils.SetProp. This means constProp must name a public number or list property, and varProp
 * must name a ref list of variables. The spinner is enabled only while the combo shows Constant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    public static class hkVariableSelectorHelper
    {
        /// <summary>
        /// Puts a weight type combo ("Constant" or a variable of the file) in (col,row) and a
        /// spinner for the constant in (col+1,row); with varProp "" only the spinner, in (col,row).
        /// Each writes to obj through hkRefUtils.SetProp in its own undo group. The null arguments
        /// are not read.
        /// </summary>
        public static void HookEmUp(CustomControls.hkDataGridView grid, int row, int col, object obj, object unusedA,
            string constProp, int constIdx, string constLabel,
            string varProp, int varIdx, string varLabel,
            object unusedB, object unusedC, object unusedD,
            float defMin, float defMax, float min, float max, float defValue, hkVariableTypeEnum type)
        {
            // A constIdx of -1 reads the property itself; any other value reads element constIdx
            // of a list.
            object constValue = obj.GetType().GetProperty(constProp).GetValue(obj, null);
            if (constIdx >= 0)
                constValue = ((IList)constValue)[constIdx];

            CustomControls.hkSpinnerControl spinner = new CustomControls.hkSpinnerControl();
            spinner.Minimum = (decimal)min;
            spinner.Maximum = (decimal)max;
            spinner.Init(Convert.ToSingle(constValue), 3, defMin, defMax);
            spinner.DefaultValue = (decimal)defValue;
            // Hooked after Init and DefaultValue, so setting the starting value records no undo
            // step. Each later change is one group named constLabel, and SetProp converts the
            // decimal to the target's type.
            spinner.ValueChanged += delegate
            {
                hkUndoSystem.BeginGroup(constLabel);
                hkRefUtils.SetProp(obj, constProp, constIdx, spinner.Value);
                hkUndoSystem.EndGroup(constLabel);
            };

            if (varProp == "")
            {
                grid.AddControl(spinner, col, row);
                return;
            }

            hkRefMakerList<hkFloatVariable> refs = (hkRefMakerList<hkFloatVariable>)obj.GetType().GetProperty(varProp).GetValue(obj, null);
            // A varIdx of -1 stands for the whole ref list, whose one ref sits in slot 0. An empty
            // list or null slot gives null, so Constant stays selected.
            hkFloatVariable current = refs.QuickDeref(varIdx < 0 ? 0 : varIdx);
            // Requires obj to be a node; a node with no file gets only the Constant entry.
            hkRefFile file = ((hkBaseNode)obj).ParentFile.QuickDeref(0);

            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Items.Add("Constant");
            comboBox.SelectedIndex = 0;
            List<hkFloatVariable> variables = new List<hkFloatVariable>();
            if (file != null)
            {
                foreach (hkIRefBase r in file.LooselyEnumItems(typeof(hkFloatVariable), "", 0, 0))
                {
                    hkFloatVariable variable = (hkFloatVariable)r.OwnerObj;
                    // Only variables of the requested type are offered, in file order.
                    if (variable.Type != type)
                        continue;
                    variables.Add(variable);
                    comboBox.Items.Add(variable.Name);
                    // Combo row k+1 is variables[k]. For example, if the current variable is the
                    // second match, Count is 2 and row 2 is selected, with row 0 being Constant.
                    if (variable == current)
                        comboBox.SelectedIndex = variables.Count;
                }
            }
            spinner.Enabled = comboBox.SelectedIndex == 0;
            // SelectionChangeCommitted fires only for user choices, so the SelectedIndex set above
            // records nothing.
            comboBox.SelectionChangeCommitted += delegate
            {
                // Row 0 maps to null, which SetProp turns into a cleared ref list when varIdx is
                // -1, or a null slot otherwise.
                hkFloatVariable chosen = comboBox.SelectedIndex > 0 ? variables[comboBox.SelectedIndex - 1] : null;
                hkUndoSystem.BeginGroup(varLabel);
                hkRefUtils.SetProp(obj, varProp, varIdx, chosen != null ? chosen.RefEntryPoint : null);
                hkUndoSystem.EndGroup(varLabel);
                spinner.Enabled = chosen == null;
            };

            // The combo takes column col and the spinner takes col+1.
            grid.AddControl(comboBox, col, row);
            grid.AddControl(spinner, col + 1, row);
        }
    }
}

/*
 * Overrides nothing, so every charaVirtual default applies unchanged.
 */
using UnityEngine;

public class L_Lance : charaVirtual {

}

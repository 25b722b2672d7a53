/*
 * Three outcomes a check can give: Ok, Fatal or Warning.
 */
using System.Data.SqlClient;

using RennoRio.GridPro;

namespace RennoRio.Forms.Accounting {
	enum CheckResult {Ok, Fatal, Warning};
}

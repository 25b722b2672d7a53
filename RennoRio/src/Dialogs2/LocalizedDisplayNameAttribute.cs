/*
 * Supplies property display names that depend on the current language. The string passed to the
 * constructor acts as a lookup key. Each read of DisplayName compares that key against a fixed set
 * of keys and returns text chosen from RennoRio.Globals.Langue. Because the choice is made on
 * every read, a change to Globals.Langue shows up the next time the name is fetched. Keys that
 * match nothing are shown unchanged.
 */
using System;

namespace Dialogs2
{
    /// <summary>
    /// AttributeTargets.All lets the key be placed on any member, but only code that reads
    /// DisplayName sees the translated text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class LocalizedDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        /// <summary>
        /// The base class stores the argument as the key without translating it, so all lookup work
        /// happens later in the DisplayName getter.
        /// </summary>
        public LocalizedDisplayNameAttribute(string displayName) : base(displayName)
        {
        }
        
        /// <summary>
        /// Keys are tested in order and the first match wins. Most branches use == equality, and
        /// two data-source families use StartsWith prefixes. A null key fails every == test and
        /// then throws a NullReferenceException at the first StartsWith call.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // The first four keys branch directly on Globals.Langue. Any ApiLangues value
                // other than F, S and P falls into the final else of each block and gets that
                // block's last text.
                if (base.DisplayName == "Name_Custom")
                {
                    if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.F)
                    {
                        return "Nom de la source de données";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.S)
                    {
                        return "Nombre de la fuente de datos";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.P)
                    {
                        return "Nom de la source de données";
                    }
                    else
                    {
                        return "Data source name";
                    }
                }
                else if (base.DisplayName == "ConnectionString_Custom")
                {
                    if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.F)
                    {
                        return "Chaîne de connexion";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.S)
                    {
                        return "Cadena de conexión";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.P)
                    {
                        return "Chaîne de connexion";
                    }
                    else
                    {
                        return "Connexion string";
                    }
                }
                else if (base.DisplayName == "LoginAd_Custom")
                {
                    if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.F)
                    {
                        return "AD";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.S)
                    {
                        return "AD";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.P)
                    {
                        return "AD";
                    }
                    else
                    {
                        return "AD";
                    }
                }
                else if (base.DisplayName == "ThrowExceptionOnError_Custom")
                {
                    if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.F)
                    {
                        return "Erreur sur lancement";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.S)
                    {
                        return "Error en el lanzamiento";
                    }
                    else if (RennoRio.Globals.Langue == MercatorApi.ApiLangues.P)
                    {
                        return "Erreur sur lancement";
                    }
                    else
                    {
                        return "Error on launch";
                    }
                }
                else if (base.DisplayName == "Login_Custom")
                {
                    // From here on, the choice between language texts is handed to
                    // _Divers.Iif_langue, which receives the current language and the candidate
                    // texts. Which argument position serves which language is decided inside that
                    // helper.
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Identifiant", "Login_Custom", "Login_Custom");
                }
                else if (base.DisplayName == "Password_Custom")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Mot de passe","Mot de passe", "Contraseña");
                }
                else if (base.DisplayName == "URL_Custom")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "URL_Custom", "URL_Custom", "URL_Custom");
                    
                }
                else if (base.DisplayName == "Name_Custom_DataSet")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Miscellaneous", "Divers", "Varios");
                }
                else if (base.DisplayName.StartsWith("Name_Custom_DataSet_Source"))
                {
                    // A numbered key such as Name_Custom_DataSet_Source3 yields the localized
                    // name, a space, and the key's last character, "3". Only one character is
                    // copied, so a key ending in 12 shows "2". This call passes a fifth text,
                    // unlike the data-source branch below.
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Nom de la source de données", "Nom de la source de données", "Nom de la source de données", "Name_Custom_DataSet_Source") + " " + base.DisplayName.Substring(base.DisplayName.Length - 1, 1);
                }
                else if (base.DisplayName.StartsWith("Name_Custom_DataSource"))
                {
                    // This branch applies the same one-character suffix rule to keys starting with
                    // Name_Custom_DataSource. Name_Custom_DataSet_Source does not share this
                    // prefix, so the two branches never both match.
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Nom de la source de données", "Nom de la source de données", "Nom de la source de données") + " " + base.DisplayName.Substring(base.DisplayName.Length - 1, 1);
                }
                else if (base.DisplayName == "DataSource_Custom")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "DataSource_Custom", "Source de données", "Source de données");
                }
                else if (base.DisplayName == "CommandText_Custom")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Requête Sql", "Requête Sql", "Consulta de Sql");
                }
                else if (base.DisplayName == "CommandTimeout_Custom")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Time out de la requête", "Time out de la requête", "Time out de la requête");
                }
                else if (base.DisplayName == "CommandType_Custom")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "CommandType_Custom", "CommandType_Custom", "CommandType_Custom");
                }
                else if (base.DisplayName == "Timeout_Custom")
                {
                    // This text is fixed and does not depend on Globals.Langue.
                    return "Timeout";
                }
                else if (base.DisplayName == "Timeout_Custom_Text")
                {
                    return RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Le délai de réponse de J'INFORME a expiré.", "Le délai de réponse de J'INFORME a expiré.", "El tiempo de respuesta de J'INFORME ha expirado.");
                }
                else
                {
                    // Unrecognised keys are shown verbatim, so a new key only gets translated once
                    // a branch is added above.
                    return base.DisplayName;
                }
            }
        }
    }
}

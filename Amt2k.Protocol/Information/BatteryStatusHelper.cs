/*
 * Converts battery status values to and from Portuguese display texts through two extension
 * methods. The text-to-value direction recognises fewer texts than the value-to-text direction
 * produces.
 */
using Amt2k.Protocol.Models;

namespace Amt2k.Protocol
{
    public static class BatteryStatusHelper
    {
        public static string StatusTextFromEnum(this BatteryStatusEnum statusEnum)
        {
            // Any enum value without a case here, including one cast from an unlisted number,
            // falls through to default and returns this empty string.
            var text = string.Empty;

            switch (statusEnum)
            {
                case BatteryStatusEnum.BateriaAtiva:
                    text = "Bateria Ativa";
                    break;
                case BatteryStatusEnum.BateriaAusente:
                    text = "Bateria Ausente";
                    break;
                case BatteryStatusEnum.BateriaBaixa:
                    text = "Bateria Baixa";
                    break;
                case BatteryStatusEnum.NaoIdentificado:
                    text = "Aguardando status da bateria...";
                    break;
                case BatteryStatusEnum.Indisponivel:
                    text = "Informação Indisponível";
                    break;
                default:
                    break;
            }

            return text;
        }

        public static BatteryStatusEnum EnumFromStatusText(this string statusText)
        {
            // Null, unknown or differently cased text ends here. The texts produced for
            // NaoIdentificado and Indisponivel also map to NaoIdentificado, so Indisponivel does
            // not survive a round trip.
            var enumResult = BatteryStatusEnum.NaoIdentificado;

            switch (statusText)
            {
                case ("Bateria Ativa"):
                    enumResult = BatteryStatusEnum.BateriaAtiva;
                    break;
                case ("Bateria Ausente"):
                    enumResult = BatteryStatusEnum.BateriaAusente;
                    break;
                case ("Bateria Baixa"):
                    enumResult = BatteryStatusEnum.BateriaBaixa;
                    break;
                default:
                    break;
            }

            return enumResult;
        }
    }
}

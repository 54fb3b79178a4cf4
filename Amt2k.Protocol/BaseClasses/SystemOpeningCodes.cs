namespace Amt2k.Protocol
{
    /// <summary>
    /// Maps an opening event code to its text by array position, so entry order must not change.
    /// The "N/A" entry holds slot 0x0B so later codes stay aligned. Valid codes run 0x00 to 0x18,
    /// and a higher code throws IndexOutOfRangeException.
    /// </summary>
    public class SystemOpeningCodes
    {
        /// <summary>
        /// List of all events besides zone alarm/tamper events and restoration events and arm/disarm.
        /// </summary>
        public string[] SystemOpeningCodesDictionary = new[]
        {
            "Bateria baixa dispositivo sem fio", // 0x00
            "Jamming RF", // 0x01
            "Falha de supervisão", // 0x02
            "Bypass de zona", // 0x03
            "Bypass automático de zona", // 0x04
            "Falha de rede AC", // 0x05
            "Bateria do sistema baixa", // 0x06
            "Bateria ausente", // 0x07
            "Corte de linha telefônica", // 0x08
            "Destivação remota", // 0x09
            "Desativação automática", // 0x0A
            "N/A", // 0x0B
            "Desativação sob Coação", // 0x0C
            "Reset do sistema", // 0x0D
            "Alteração programação", // 0x0E
            "Falha ao comunicar evento", // 0x0F
            "Senha incorreta", // 0x10
            "Acesso remoto", // 0x11
            "Teste manual", // 0x12
            "Teste periódico", // 0x13
            "Reset do buffer de eventos", // 0x14
            "Data e hora reiniciados", // 0x15
            "Tamper do teclado", // 0x16
            "Tamper da sirene", // 0x17
            "Solicitação de manutenção" // 0x18
        };
    }
}

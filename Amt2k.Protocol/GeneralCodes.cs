/*
 * Holds a fixed table of 35 Portuguese descriptions of general panel events, looked up by position
 * 0 to 34. Positions 0 to 7 are the ended or reversed counterparts of positions 8 to 15; for
 * example, 0 is AC power restored and 8 is AC power lost, and 7 is remote deactivation while 15 is
 * remote activation.
 */
namespace Amt2k.Protocol
{
    /// <summary>
    /// Each instance holds its own array, and reading any index outside 0 to 34 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class GeneralCodes
    {
        /// <summary>
        /// General codes table.
        /// </summary>
        public string[] GeneralCodesDictionary = 
        {
            "Alimentação AC recuperada",
            "Bateria baixa ou em curto cessada",
            "Bateria ausente ou invertida cessada",
            "Sobrecorrente na saída auxiliar cessada",
            "Problema na sirene cessado",
            "Linha telefônica recuperada",
            "Bateria baixa de sensores sem fio cessado",
            "Desativação remota",
            "Perda de alimentação AC",
            "Bateria baixa ou em curto",
            "Bateria ausente ou invertida",
            "Sobrecorrente na saída auxiliar",
            "Problema na sirene",
            "Falha na linha telefônica",
            "Bateria baixa de sensores sem fio",
            "Ativação remota",
            "Auto-ativação",
            "Ativação rápida",
            "Emergência médica",
            "Alarme de incêndio",
            "Pânico sob coação",
            "Pânico silencioso",
            "Pânico audível",
            "Reset do sistema",
            "Alteração da programação",
            "Falha ao comunicar evento",
            "Senha incorreta",
            "Download com sucesso",
            "Falha no donwload",
            "Teste manual",
            "Teste periódico",
            "Solicitação de manutenção",
            "Reset de log de eventos",
            "Sobreposição de log de eventos",
            "Reset de data e hora"
        };
    }
}

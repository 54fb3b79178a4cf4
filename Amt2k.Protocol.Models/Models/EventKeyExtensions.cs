/*
 * Turns an EventKeys value into a Portuguese display label through one switch, with no lookup
 * table or stored state. Each listed key maps to a fixed string, and any key without a case yields
 * N/A. Matching is by enum member, so the numeric values behind the keys do not matter here, but a
 * new enum member shows as N/A until it gets a case. Several labels embed a newline, so they break
 * onto two lines wherever the text is shown with line breaks honoured.
 */
namespace Amt2k.Protocol.Models
{
    public static class EventKeyExtensions
    {
        /// <summary>
        /// Extension method called as key.GiveMeTheName(). It reads only the key, so repeated calls
        /// with the same key return the same text, and it never throws for an unmapped value.
        /// </summary>
        public static string GiveMeTheName(this EventKeys key)
        {
            string eventName = string.Empty;

            switch (key)
            {
                // The keys from here through SMART_SUPERVISION_RESTORE are mostly restore events,
                // mixed with a few activation keys. Each restore label begins with Restauração
                // followed by wording close to its counterpart further down. For example,
                // ZONE_TRIGGER_RESTORE gives Restauração de Disparo de Zona and ZONE_TRIGGER gives
                // Disparo de Zona.
                case EventKeys.USER_ACTIVATION:
                    eventName = "Ativação do Usuário";
                    break;

                case EventKeys.PARTIAL_ACTIVATION:
                    eventName = "Ativação Parcial";
                    break;

                case EventKeys.ZONE_TRIGGER_RESTORE:
                    eventName = "Restauração de Disparo de Zona";
                    break;

                case EventKeys.ZONE_24H_TRIGGER_RESTORE:
                    eventName = "Restauração de Disparo de Zona 24h";
                    break;

                case EventKeys.SILENT_TRIGGER_RESTORE:
                    eventName = "Restauração de Disparo Silencioso";
                    break;

                case EventKeys.PERIMETER_TRIGGER_RESTORE:
                    eventName = "Restauração de Disparo de Cerca Elétrica";
                    break;

                // This label, like the others containing \n, has a line break inside the text.
                // SENSOR_CUT_RESTORE yields a first line ending in dos and Sensores on a second
                // line. Any code that compares, searches or measures these labels must account for
                // the embedded break.
                case EventKeys.SENSOR_CUT_RESTORE:
                    eventName = "Restauração do Corte de Fiação dos \nSensores";
                    break;

                case EventKeys.SENSOR_SHORT_CIRCUIT_RESTORE:
                    eventName = "Restauração do curto-circuito na fiação \ndos sensores";
                    break;

                case EventKeys.SENSOR_TAMPER_RESTORE:
                    eventName = "Restauração do tamper do sensor";
                    break;

                case EventKeys.DEVICE_BUS_PROBLEM_RESTORE:
                    eventName = "Restauração do problema no dispositivo \ndo barramento";
                    break;

                case EventKeys.KEYBOARD_TAMPER_RESTORE:
                    eventName = "Restauração do tamper do teclado";
                    break;

                case EventKeys.ELECTRIC_FAIL_RESTORE:
                    eventName = "Restauração da falha na rede elétrica";
                    break;

                case EventKeys.MAIN_BATTERY_LOW_OR_SHORT_CIRCUIT_RESTORE:
                    eventName = "Restauração da bateria principal baixa \nou em curto-cicuito";
                    break;

                case EventKeys.MAIN_BATTERY_MISSING_OR_INVERTED_RESTORE:
                    eventName = "Restauração do bateria principal ausente \nou invertida";
                    break;

                case EventKeys.AUXILIAR_OUTPUT_OVERLOAD_RESTORE:
                    eventName = "Restauração da sobrecarga na saída \nauxiliar";
                    break;

                case EventKeys.SIREN_SHORTCIRCUIT_OR_CUT_RESTORE:
                    eventName = "Restauração do corte ou curto-circuito \nna sirene";
                    break;

                case EventKeys.PHONELINE_FAIL_RESTORE:
                    eventName = "Restauração da falha na linha telefônica";
                    break;

                case EventKeys.WIRELESS_SENSOR_LOW_BAT_RESTORE:
                    eventName = "Restauração da bateria baixa de sensor \nsem fio";
                    break;

                case EventKeys.KEYBOARD_OR_PHONE_ACTIVATION:
                    eventName = "Ativação via teclado ou telefone";
                    break;

                case EventKeys.AUTO_ACTIVATION:
                    eventName = "Auto-ativação";
                    break;

                case EventKeys.ONE_KEY_ACTIVATION:
                    eventName = "Ativação por uma tecla";
                    break;

                case EventKeys.TRIGGER_OR_PANNIC_FIRE_RESTORE:
                    eventName = "Restauração do disparo ou pânico de \nincêndio";
                    break;

                case EventKeys.SMART_SUPERVISION_RESTORE:
                    eventName = "Restauração da supervisão Smart";
                    break;

                // From here on, the keys are deactivations, triggers, faults, panics, tests and
                // system events, each labelled without the Restauração prefix.
                case EventKeys.USER_DEACTIVATION:
                    eventName = "Desativação do Usuário";
                    break;

                // ZONE_TRIGGER is the counterpart of ZONE_TRIGGER_RESTORE above. Each pair sits in
                // separate blocks rather than side by side, so changing the wording of one label
                // means finding its partner in the other block.
                case EventKeys.ZONE_TRIGGER:
                    eventName = "Disparo de Zona";
                    break;

                case EventKeys.ZONE_24H_TRIGGER:
                    eventName = "Disparo de Zona 24h";
                    break;

                case EventKeys.SILENT_TRIGGER:
                    eventName = "Disparo Silencioso";
                    break;

                case EventKeys.PERIMETRAL_TRIGGER:
                    eventName = "Disparo de Cerca Elétrica";
                    break;

                case EventKeys.SENSOR_WIRE_CUT:
                    eventName = "Corte de Fiação dos Sensores";
                    break;

                case EventKeys.SENSOR_SHORT_CIRCUIT:
                    eventName = "Curto-circuito na fiação dos sensores";
                    break;

                case EventKeys.SENSOR_TAMPER:
                    eventName = "Tamper do sensor";
                    break;

                case EventKeys.BUS_DEVICE_PROBLEM:
                    eventName = "Problema no dispositivo do barramento";
                    break;

                case EventKeys.KEYBOARD_TAMPER:
                    eventName = "Tamper do teclado";
                    break;

                case EventKeys.ZONE_TEMPORARY_CANCELLING:
                    eventName = "Anulação temporária da zona";
                    break;

                case EventKeys.TRIGGER_CANCELLING:
                    eventName = "Anulação por disparo";
                    break;

                case EventKeys.ELECTRIC_FAIL:
                    eventName = "Falha na rede elétrica";
                    break;

                case EventKeys.MAIN_BATTERY_LOW_OR_SHORT_CIRCUIT:
                    eventName = "Bateria principal baixa ou em \ncurto-cicuito";
                    break;

                case EventKeys.MAIN_BATTERY_MISSING_OR_INVERTED:
                    eventName = "Bateria principal ausente ou invertida";
                    break;

                case EventKeys.AUXILIAR_OUTPUT_OVERLOAD:
                    eventName = "Sobrecarga na saída auxiliar";
                    break;

                case EventKeys.SIREN_SHORTCIRCUIT_OR_WIRE_CUT:
                    eventName = "Corte ou curto-circuito na sirene";
                    break;

                case EventKeys.PHONELINE_FAIL:
                    eventName = "Falha na linha telefônica";
                    break;

                case EventKeys.WIRELESS_SENSOR_LOW_BATTERY:
                    eventName = "Bateria baixa de sensor sem fio";
                    break;

                case EventKeys.KEYBOARD_OR_PHONE_DEACTIVATION:
                    eventName = "Desativação via teclado ou telefone";
                    break;

                // Of these alarm keys, only TRIGGER_OR_PANNIC_FIRE has a restore case above.
                case EventKeys.MEDICAL_EMERGENCY:
                    eventName = "Emergência médica";
                    break;

                case EventKeys.TRIGGER_OR_PANNIC_FIRE:
                    eventName = "Disparo ou pânico de incêndio";
                    break;

                case EventKeys.COERCION_PASSWORD:
                    eventName = "Senha de coação";
                    break;

                case EventKeys.SILENT_PANNIC:
                    eventName = "Pânico Silencioso";
                    break;

                case EventKeys.AUDIBLE_OR_SILENT_PANNIC:
                    eventName = "Pânico audível ou silencioso";
                    break;

                case EventKeys.PROGRAMMING_MODE_RESET:
                    eventName = "Reset pelo modo de programação";
                    break;

                case EventKeys.PANEL_PROGRAMMING_CHANGE:
                    eventName = "Alteração da programação do painel";
                    break;

                case EventKeys.EVENT_COMMUNICATION_FAIL:
                    eventName = "Falha ao comunicar eventos";
                    break;

                case EventKeys.WRONG_PASSWORD:
                    eventName = "Senha incorreta";
                    break;

                // This label breaks right after the slash, and the second line starts with a
                // space, so it renders as download/ on one line and an indented upload on the
                // next.
                case EventKeys.REMOTE_ACCESS_USING_DL_UP_SOFTWARE:
                    eventName = "Acesso remoto pelo software de download/\n upload";
                    break;

                case EventKeys.DOWNLOAD_FAIL:
                    eventName = "Falha no download";
                    break;

                case EventKeys.MANUAL_TEST:
                    eventName = "Teste manual";
                    break;

                case EventKeys.PERIODICAL_TEST:
                    eventName = "Teste periódico";
                    break;

                case EventKeys.MAINTENANCE_SOLICITATION:
                    eventName = "Solicitação de manutenção";
                    break;

                case EventKeys.EVENTS_BUFFER_RESET:
                    eventName = "Reset de buffer de eventos";
                    break;

                case EventKeys.LOG_OF_EVENTS_FULL:
                    eventName = "Log de eventos cheio";
                    break;

                case EventKeys.DATE_TIME_RESET:
                    eventName = "Data e hora foram reiniciadas";
                    break;

                case EventKeys.SMART_SUPERVISION_FAIL:
                    eventName = "Falha da supervisão Smart";
                    break;

                case EventKeys.AUTO_DEACTIVATION:
                    eventName = "Auto-desativação";
                    break;

                // PGM activation, PGM deactivation and the doorbell key below are the last keys
                // with their own labels.
                case EventKeys.PGM_ACTIVATION:
                    eventName = "Acionamento de PGM";
                    break;

                case EventKeys.PGM_DEACTIVATION:
                    eventName = "Desacionamento de PGM";
                    break;

                case EventKeys.DOORBELL_RING:
                    eventName = "Toque de Porteiro";
                    break;

                // Catches any EventKeys value without a case above, including numbers cast to the
                // enum that match no member. Callers get a string for every input, so checking for
                // N/A is the only way to spot an unmapped key.
                default:
                    eventName = "N/A";
                    break;
            }

            // The result is never empty: every case and the default assign non-empty text.
            return eventName;
        }
    }


}
